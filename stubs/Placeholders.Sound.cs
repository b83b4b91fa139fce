// Placeholder native types of the Sound area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public struct Sound {
}
public struct SoundBank {
}
public struct SoundEmitter {
}
public struct WaveBank {
}
