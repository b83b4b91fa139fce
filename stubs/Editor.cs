// Stand-in for the Reality engine's world editor: the editor object (Editor_*: mode, selection, flags at
// +2029..+2076, camera at +260), the model-mode handler with its gizmo (+1072; flags +2074/+2075), the
// 944-byte gizmo (RE*Gizmo*), and the prefabs (REPrefab_*: fields on the prefab actor at +800..+1008).
// StandInEditor is what the example or a test does with the mouse: grab the gizmo, place a prefab.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;

[StructLayout(LayoutKind.Explicit, Size = 4096)]
public partial struct Editor
{
    [FieldOffset(2029)] public byte mouseInBounds;
    [FieldOffset(2031)] public byte hasFocus;
    [FieldOffset(2032)] public byte drawGraphics;
    [FieldOffset(2052)] public byte selectionEnabled;
    [FieldOffset(2076)] public byte textInputEnabled;
    [FieldOffset(2080)] public byte editorMode;
    [FieldOffset(2084)] public int renders;
    [FieldOffset(2088)] public int updates;
}

[StructLayout(LayoutKind.Explicit, Size = 944)]
public partial struct Gizmo
{
    [FieldOffset(860)] public float objectSize;
    [FieldOffset(864)] public byte useArcBall;
    [FieldOffset(868)] public byte focus;
    [FieldOffset(872)] public int renders;
    [FieldOffset(876)] public int axisIcons;
    [FieldOffset(936)] public int mode;
}

[StructLayout(LayoutKind.Explicit, Size = 2080)]
public struct ModelModeHandler
{
    [FieldOffset(1072)] public Gizmo gizmo;
    [FieldOffset(2074)] public byte gizmoUpdatable;
    [FieldOffset(2075)] public byte gizmoRenderable;
}

// A prefab is an actor with these fields
public unsafe partial struct Actor
{
    [FieldOffset(800)] public int PrefabUserCollisionFlag;
    [FieldOffset(812)] public int PrefabModel;
    [FieldOffset(820)] public bool PrefabGhostObject;
    [FieldOffset(888)] public bool PrefabIsHidden;
    [FieldOffset(892)] public float PrefabLifeTime;
    [FieldOffset(896)] public float PrefabOpacityFactor;
    [FieldOffset(900)] public float PrefabOpacityRate;
    [FieldOffset(904)] public bool PrefabSettingOpacity;
    [FieldOffset(928)] public Vector PrefabLocation;
    [FieldOffset(944)] public Matrix PrefabTransform;
}

public static unsafe class StandInEditor
{
    // The editor's key that steps the gizmo through move, rotate and scale
    public const int GizmoModeControl = 0x47;

    // The user grabs the gizmo of the model-mode handler with the mouse
    public static void GrabGizmo()
    {
        Module1.REGetModelModeHandler()->gizmo.focus = 1;
    }

    // The engine places a prefab in a world and the scripting system wraps it
    public static MPrefab PlacePrefab(MWorld world, string name, Vector location)
    {
        Actor* actor = EngineCore.NewActor(world.m_world, name);
        actor->Prefab = true;
        actor->PrefabLifeTime = -1f;
        actor->PrefabLocation = location;
        Module1.MatrixIdentity(&actor->PrefabTransform);
        actor->PrefabTransform.m[12] = location.x;
        actor->PrefabTransform.m[13] = location.y;
        actor->PrefabTransform.m[14] = location.z;
        return new MPrefab((Prefab*)actor);
    }
}

internal unsafe partial class Module1
{
    static ModelModeHandler* s_modelModeHandler;

    internal static ModelModeHandler* REGetModelModeHandler()
    {
        if (s_modelModeHandler == null)
        {
            s_modelModeHandler = (ModelModeHandler*)NativeHeap.New((uint)sizeof(ModelModeHandler));
            RECreateGizmo(&s_modelModeHandler->gizmo);
            s_modelModeHandler->gizmoUpdatable = 1;
            s_modelModeHandler->gizmoRenderable = 1;
        }
        return s_modelModeHandler;
    }

    internal static Gizmo* RECreateGizmo(Gizmo* gizmo)
    {
        gizmo->objectSize = 1f;
        gizmo->mode = (int)ScriptingSystem.MGizmoMode.Translate;
        return gizmo;
    }

    internal static bool REGizmoHasFocus(Gizmo* gizmo) { return gizmo->focus != 0; }
    internal static void REGizmoKillFocus(Gizmo* gizmo) { gizmo->focus = 0; }
    internal static void RERender(Gizmo* gizmo) { gizmo->renders++; }
    internal static void REDrawAxisIcon(Gizmo* gizmo, Camera* camera) { gizmo->axisIcons++; }
}

namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
        static Editor* s_editor;
        internal static readonly List<IntPtr> s_selection = new List<IntPtr>();

        public static Editor* Editor_Get()
        {
            if (s_editor == null)
            {
                s_editor = (Editor*)NativeHeap.New((uint)sizeof(Editor));
                Editor_Reset(s_editor);
            }
            return s_editor;
        }

        public static Editor* Editor_GetEditor() { return Editor_Get(); }
        public static bool Editor_IsEditorMode(Editor* editor) { return editor->editorMode != 0; }
        public static void Editor_EnableEditorMode(Editor* editor, bool enable) { editor->editorMode = (byte)(enable ? 1 : 0); }
        public static bool Editor_GetVisible(Editor* editor) { return editor->editorMode != 0; }

        public static void Editor_SelectActor(Editor* editor, Actor* actor)
        {
            if (editor->selectionEnabled == 0 || actor == null || !actor->Selectable || actor->IsSelected)
                return;
            actor->IsSelected = true;
            s_selection.Add((IntPtr)actor);
        }

        public static void Editor_UnSelectAll(Editor* editor)
        {
            foreach (IntPtr a in s_selection)
                ((Actor*)a)->IsSelected = false;
            s_selection.Clear();
        }

        // Drops from the selection the actors that left their world, died or became unselectable
        public static void Editor_HandleSelections(Editor* editor)
        {
            foreach (IntPtr a in s_selection.ToArray())
            {
                Actor* actor = (Actor*)a;
                if (actor->world == null || actor->LifeTime == 0 || !actor->Selectable)
                {
                    actor->IsSelected = false;
                    s_selection.Remove(a);
                }
            }
        }

        // The editor's frame: its key steps the gizmo mode while the gizmo takes updates
        public static void Editor_Update(Editor* editor, World* world)
        {
            editor->updates++;
            ModelModeHandler* handler = Module1.REGetModelModeHandler();
            if (handler->gizmoUpdatable != 0 && EngineInput.Pressed(StandInEditor.GizmoModeControl, 0))
                handler->gizmo.mode = (handler->gizmo.mode + 1) % 3;
        }

        public static void Editor_Render(Editor* editor, World* world)
        {
            if (!Editor_GetVisible(editor) || editor->drawGraphics == 0)
                return;
            editor->renders++;
            ModelModeHandler* handler = Module1.REGetModelModeHandler();
            if (handler->gizmoRenderable != 0 && s_selection.Count > 0)
                Module1.RERender(&handler->gizmo);
        }

        public static void Editor_Reset(Editor* editor)
        {
            Editor_UnSelectAll(editor);
            editor->drawGraphics = 1;
            editor->selectionEnabled = 1;
            editor->textInputEnabled = 1;
            Module1.RECreateGizmo(&Module1.REGetModelModeHandler()->gizmo);
        }
    }

    public static unsafe partial class InternalUtilityMethods
    {
        // A prefab is known by the engine's handle of its actor
        public static int GetPrefabKey(Actor* prefab) { return prefab->RefHandle; }

        public static void REPrefab_SetTransformation(Prefab* prefab, Matrix* transform)
        {
            Actor* actor = (Actor*)prefab;
            actor->PrefabTransform = *transform;
            actor->PrefabLocation = new Vector(transform->m[12], transform->m[13], transform->m[14]);
        }

        public static void NativeREPrefab_SetForceOpacity(Prefab* prefab, float opacityFactor, float opacityRate)
        {
            Actor* actor = (Actor*)prefab;
            actor->PrefabOpacityFactor = opacityFactor;
            actor->PrefabOpacityRate = opacityRate;
            actor->PrefabSettingOpacity = true;
        }

        public static void NativeREPrefab_SetDisableForceOpacity(Prefab* prefab) { ((Actor*)prefab)->PrefabSettingOpacity = false; }
        public static bool NativeREPrefab_IsSettingOpacity(Prefab* prefab) { return ((Actor*)prefab)->PrefabSettingOpacity; }
    }
}
