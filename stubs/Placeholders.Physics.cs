// Placeholder native types of the Physics area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public struct FluidRenderOptions {
}
public struct FluidSprite {
}
public struct FluidSpriteLayer {
}
public struct FluidSurface2d {
}
public struct NovodexCloth {
}
public struct NovodexContactReport {
}
public struct NovodexFluid {
}
public struct NovodexParticles {
}
public struct NovodexPhysics {
}
public struct NxActor {
}
public struct NxActorData {
}
public struct NxActorDesc {
}
public struct NxActorDescBase {
}
public struct NxBitField {
}
public struct NxBodyDesc {
}
public struct NxClothDesc {
}
public struct NxFluid {
}
public struct NxFluidDesc {
}
public struct NxFluidEmitter {
}
public struct NxFluidEmitterDesc {
}
public struct NxGroupsMask {
}
public struct NxJoint {
}
public struct NxJointDesc {
}
public struct NxJointDriveDesc {
}
public struct NxJointLimitDesc {
}
public struct NxJointLimitPairDesc {
}
public struct NxJointLimitSoftDesc {
}
public struct NxJointLimitSoftPairDesc {
}
public struct NxMat34 {
}
public struct NxMaterial {
}
public struct NxMaterialDesc {
}
public struct NxMotorDesc {
}
public struct NxParticleData {
}
public struct NxPlane {
}
public struct NxQuat {
}
public struct NxRaycastHit {
}
public struct NxScene {
}
public struct NxSceneDesc {
}
public struct NxSegment {
}
public struct NxShape {
}
public struct NxShapeDesc {
}
public struct NxShapeFlag {
}
public struct NxSphere {
}
public struct NxSpringAndDamperEffector {
}
public struct NxSpringAndDamperEffectorDesc {
}
public struct NxSpringDesc {
}
public struct NxTriangle {
}
public struct NxUserTriggerReport {
}
public struct NxVec3 {
}
public struct PHYSICS_FLAGS {
}
