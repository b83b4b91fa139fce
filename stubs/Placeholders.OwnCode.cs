// TEMPORARY placeholders for own-code types (enums, etc.) that belong in src/; each area replaces its own.
public partial struct MLightType {
}
public partial struct MSoundFlags {
}
public partial struct MTextureType {
}
namespace ScriptingSystem {
}
