// TEMPORARY placeholders for own-code types (enums, etc.) that belong in src/; each area replaces its own.
public struct MFluidEmitterMode {
}
public struct MFluidRenderMode {
}
public struct MGizmoMode {
}
public struct MLightType {
}
public struct MNxCapsuleShapeFlag {
}
public struct MNxCombineMode {
}
public struct MNxD6JointMotion {
}
public struct MNxEmitterShape {
}
public struct MNxEmitterType {
}
public struct MNxFluidSimulationMethod {
}
public struct MNxHwPipelineSpec {
}
public struct MNxHwSceneType {
}
public struct MNxJointProjectionMode {
}
public struct MNxMaterialFlag {
}
public struct MNxRaycastBit {
}
public struct MNxShapeFlag {
}
public struct MNxShapeType {
}
public struct MNxSimulationType {
}
public struct MNxTimeStepMethod {
}
public struct MShooterAgentState {
}
public struct MSoundFlags {
}
public struct MTextureType {
}
public struct MValidityStatus {
}
public struct MVolumeType {
}
public struct VerticalAlignment {
}
namespace ScriptingSystem {
    public delegate void SSystem_ControlEvent(MGUIControl c);
    public delegate void SSystem_DialogEvent(int e, int id, MGUIControl c);
    public struct NxUserTriggerReportEx {}
}
