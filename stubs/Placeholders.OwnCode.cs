// TEMPORARY placeholders for own-code types (enums, etc.) that belong in src/; each area replaces its own.
public partial struct MFluidEmitterMode {
}
public partial struct MFluidRenderMode {
}
public partial struct MLightType {
}
public partial struct MNxCapsuleShapeFlag {
}
public partial struct MNxCombineMode {
}
public partial struct MNxD6JointMotion {
}
public partial struct MNxEmitterShape {
}
public partial struct MNxEmitterType {
}
public partial struct MNxFluidSimulationMethod {
}
public partial struct MNxHwPipelineSpec {
}
public partial struct MNxHwSceneType {
}
public partial struct MNxJointProjectionMode {
}
public partial struct MNxMaterialFlag {
}
public partial struct MNxRaycastBit {
}
public partial struct MNxShapeFlag {
}
public partial struct MNxShapeType {
}
public partial struct MNxSimulationType {
}
public partial struct MNxTimeStepMethod {
}
public partial struct MShooterAgentState {
}
public partial struct MSoundFlags {
}
public partial struct MTextureType {
}
public partial struct MValidityStatus {
}
namespace ScriptingSystem {
    public partial struct NxUserTriggerReportEx {}
}
