// Placeholder native types of the Sound area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public partial struct Sound {
}
public partial struct SoundBank {
}
public partial struct SoundEmitter {
}
public partial struct WaveBank {
}
