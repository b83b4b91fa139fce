// Placeholder native types of the Editor area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public struct ConfigFile {
}
public struct Gizmo {
}
public struct Prefab {
}
