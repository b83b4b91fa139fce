// TEMPORARY placeholders for own-code types (enums, etc.) that belong in src/; each area replaces its own.
public partial struct MFluidEmitterMode {
}
public partial struct MFluidRenderMode {
}
namespace ScriptingSystem {
}
