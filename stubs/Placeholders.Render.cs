// Placeholder native types of the Render area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public partial struct BlendMode {
}
public partial struct FXSystem {
}
public partial struct Laser {
}
public partial struct Light {
}
public partial struct LightBeam {
}
public partial struct LightState {
}
public partial struct OcclusionQuery {
}
public partial struct ParticleSystem {
}
public partial struct ParticleTrail {
}
public partial struct PostProcessManager {
}
public partial struct StaticModel {
}
public partial struct SurfaceDecal {
}
public partial struct Texture {
}
