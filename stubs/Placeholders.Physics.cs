// Placeholder native types of the Physics area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public partial struct FluidRenderOptions {
}
public partial struct FluidSprite {
}
public partial struct FluidSpriteLayer {
}
public partial struct FluidSurface2d {
}
public partial struct NovodexCloth {
}
public partial struct NovodexContactReport {
}
public partial struct NovodexFluid {
}
public partial struct NovodexParticles {
}
public partial struct NovodexPhysics {
}
public partial struct NxActor {
}
public partial struct NxActorData {
}
public partial struct NxActorDesc {
}
public partial struct NxActorDescBase {
}
public partial struct NxBitField {
}
public partial struct NxBodyDesc {
}
public partial struct NxClothDesc {
}
public partial struct NxFluid {
}
public partial struct NxFluidDesc {
}
public partial struct NxFluidEmitter {
}
public partial struct NxFluidEmitterDesc {
}
public partial struct NxGroupsMask {
}
public partial struct NxJoint {
}
public partial struct NxJointDesc {
}
public partial struct NxJointDriveDesc {
}
public partial struct NxJointLimitDesc {
}
public partial struct NxJointLimitPairDesc {
}
public partial struct NxJointLimitSoftDesc {
}
public partial struct NxJointLimitSoftPairDesc {
}
public partial struct NxMat34 {
}
public partial struct NxMaterial {
}
public partial struct NxMaterialDesc {
}
public partial struct NxMotorDesc {
}
public partial struct NxParticleData {
}
public partial struct NxPlane {
}
public partial struct NxQuat {
}
public partial struct NxRaycastHit {
}
public partial struct NxScene {
}
public partial struct NxSceneDesc {
}
public partial struct NxSegment {
}
public partial struct NxShape {
}
public partial struct NxShapeDesc {
}
public partial struct NxSphere {
}
public partial struct NxSpringAndDamperEffector {
}
public partial struct NxSpringAndDamperEffectorDesc {
}
public partial struct NxSpringDesc {
}
public partial struct NxTriangle {
}
public partial struct NxUserTriggerReport {
}
public partial struct NxVec3 {
}
