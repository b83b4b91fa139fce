// Placeholder native types of the Render area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public struct BlendMode {
}
public struct FXSystem {
}
public struct Laser {
}
public struct Light {
}
public struct LightBeam {
}
public struct LightState {
}
public struct OcclusionQuery {
}
public struct ParticleSystem {
}
public struct ParticleTrail {
}
public struct PostProcessManager {
}
public struct Shadows {
}
public struct StaticModel {
}
public struct SurfaceDecal {
}
public struct Texture {
}
