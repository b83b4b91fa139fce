// Placeholder native types of the Editor area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public partial struct ConfigFile {
}
public partial struct Gizmo {
}
public partial struct Prefab {
}
