// Stand-in for the Reality engine's services: the engine object (Engine_*), the main thread's frame
// state (MT_*: delta time, slow motion SLOMO_*, stats, loading flag), the cursor (MC_*; the canvas MC_Get is in Camera.cs), the
// text console and chat line (CON_*, ConsoleTEXT_*), demo capture (CAPTURE_*), the global clock
// (GetGSeconds), the precacher (PRECACHE_*), config files, the input object (REInput), the profiler and
// the mini timer, and Win32's SendMessageA. EngineClock.Advance is the engine's per-frame step; EngineInput
// is what the example or a test presses and moves.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ScriptingSystem;

[StructLayout(LayoutKind.Sequential)]
public unsafe struct RealityEngine
{
    public void* hWnd;
    public ConfigFile* mainConfig;
    public ConfigFile* moduleConfig;
    public float maxFramesPerSecond;
    public byte framerateCapped, shouldConnectToHost, restartOnGameWin, restart, dedicated, closeRequested;
    public int framesUpdated;
    public Camera* lastCamera;
}

[StructLayout(LayoutKind.Sequential)]
public struct TextConsole
{
    public byte chatLineVisible, consoleVisible, sendChat;
    public int chatTeam;      // -1: everyone
    public int renders;
}

[StructLayout(LayoutKind.Sequential)]
public struct MainThread
{
    public TextConsole console;
    public float deltaTime, nonSlomoDeltaTime, speedScale;
    public byte bIsLoadingMap, showStats, gameApp, cursorVisible, cursorDrawn, shutdown;
    public int statsPrinted;
}

public struct CaptureState
{
    public byte playback;
}

[StructLayout(LayoutKind.Sequential)]
public struct Capture
{
    public float playTime;
    public CaptureState state;
    public byte isRecording;
}

[StructLayout(LayoutKind.Explicit, Size = 96)]
public partial struct ConfigFile
{
    [FieldOffset(0)] public int valid;
}

public struct MiniTimer
{
    public long startTicks;
}

// The engine's frame clock: the stand-in engine calls Advance once at the start of each frame
public static unsafe class EngineClock
{
    public static double Seconds;

    public static void Advance(float seconds)
    {
        RealityEngine* engine = NativeMethods.Engine_Get();
        if (engine->framerateCapped != 0 && engine->maxFramesPerSecond > 0 && seconds < 1f / engine->maxFramesPerSecond)
            seconds = 1f / engine->maxFramesPerSecond;
        MainThread* mt = NativeMethods.MT_Get();
        mt->nonSlomoDeltaTime = seconds;
        mt->deltaTime = seconds * mt->speedScale;
        Seconds += seconds;
        Capture* capture = NativeMethods.CAPTURE_Get();
        if (capture->state.playback != 0)
            capture->playTime += mt->deltaTime;
        EngineInput.Poll();
        InternalUtilityMethods.NativeProfiler_Update(InternalUtilityMethods.NativeREProfilerPointer());
    }
}

// The console's text lines and the engine's own console key
public static unsafe class EngineConsole
{
    public static readonly List<string> Lines = new List<string>();

    public static void Print(string line) { Lines.Add(line); }

    public static void Toggle()
    {
        TextConsole* console = &NativeMethods.MT_Get()->console;
        console->consoleVisible = (byte)(console->consoleVisible != 0 ? 0 : 1);
    }
}

// The input devices: a test or the example presses controls, moves the mouse and the joysticks
public static unsafe class EngineInput
{
    internal static readonly Dictionary<long, bool> s_down = new Dictionary<long, bool>();
    internal static readonly Dictionary<long, bool> s_wasDown = new Dictionary<long, bool>();
    internal static readonly HashSet<long> s_pressed = new HashSet<long>(), s_released = new HashSet<long>();
    internal static readonly Dictionary<int, float[]> s_joysticks = new Dictionary<int, float[]>();

    static long Id(int control, int joyIndex) { return ((long)joyIndex << 32) | (uint)control; }

    public static void Press(int control, int joyIndex = 0) { s_down[Id(control, joyIndex)] = true; }
    public static void Release(int control, int joyIndex = 0) { s_down[Id(control, joyIndex)] = false; }

    // Relative mouse motion turns yaw and pitch while the engine takes relative mouse input
    public static void MoveMouse(float dx, float dy)
    {
        byte* input = (byte*)InternalUtilityMethods.NativeREInputPointer();
        InputDevice* device = (InputDevice*)input;
        if (device->relativeMouse == 0)
            return;
        *(float*)(input + 1712) += dx * device->mouseSensitivity;
        *(float*)(input + 1716) += dy * device->mouseSensitivity * (device->invertPitch != 0 ? -1f : 1f);
    }

    // axes: x, y, z1, z2, x rotation, y rotation
    public static void MoveJoystick(int joyIndex, params float[] axes)
    {
        float[] a = new float[6];
        Array.Copy(axes, a, Math.Min(6, axes.Length));
        s_joysticks[joyIndex] = a;
    }

    // The engine polls the devices once a frame: a change of state lasts that frame
    internal static void Poll()
    {
        s_pressed.Clear();
        s_released.Clear();
        foreach (KeyValuePair<long, bool> c in s_down)
        {
            bool was;
            s_wasDown.TryGetValue(c.Key, out was);
            if (c.Value && !was) s_pressed.Add(c.Key);
            if (!c.Value && was) s_released.Add(c.Key);
        }
        s_wasDown.Clear();
        foreach (KeyValuePair<long, bool> c in s_down)
            s_wasDown[c.Key] = c.Value;
    }

    internal static bool Down(int control, int joyIndex) { bool d; return s_down.TryGetValue(Id(control, joyIndex), out d) && d; }
    internal static bool Pressed(int control, int joyIndex) { return s_pressed.Contains(Id(control, joyIndex)); }
    internal static bool Released(int control, int joyIndex) { return s_released.Contains(Id(control, joyIndex)); }

    internal static float Axis(int joyIndex, int axis)
    {
        float[] a;
        return s_joysticks.TryGetValue(joyIndex, out a) ? a[axis] : 0f;
    }
}

[StructLayout(LayoutKind.Explicit, Size = 1720)]
public unsafe struct InputDevice
{
    [FieldOffset(0)] public float mouseSensitivity;
    [FieldOffset(4)] public float joystickSensitivity;
    [FieldOffset(8)] public byte invertPitch;
    [FieldOffset(9)] public byte relativeMouse;
    [FieldOffset(16)] public ConfigFile* config;
    [FieldOffset(1712)] public float mouseYaw;
    [FieldOffset(1716)] public float mousePitch;
}

// Win32: the engine's window closes on WM_SYSCOMMAND SC_CLOSE
public static unsafe class Winuser
{
    public const uint WM_SYSCOMMAND = 0x0112;
    public const uint SC_CLOSE = 0xF060;

    /// <summary>
    /// Win32's SendMessageA passes the message to the window's procedure and returns that
    /// procedure's result. This stub delivers nothing and returns 0 for every call. Its one effect
    /// is to set the engine's closeRequested flag, and only when the handle is the engine's own
    /// window, the message is WM_SYSCOMMAND and wParam is SC_CLOSE.
    /// </summary>
    public static int SendMessageA(void* hWnd, uint Msg, uint wParam, int lParam)
    {
        RealityEngine* engine = NativeMethods.Engine_Get();
        if (hWnd == engine->hWnd && Msg == WM_SYSCOMMAND && wParam == SC_CLOSE)
            engine->closeRequested = 1;
        return 0;
    }
}

internal unsafe partial class Module1
{
    static MiniTimer* s_globalTimer;

    internal static MiniTimer* REGetGlobalTimer()
    {
        if (s_globalTimer == null)
            s_globalTimer = (MiniTimer*)NativeHeap.New((uint)sizeof(MiniTimer));
        return s_globalTimer;
    }
}

namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
        static RealityEngine* s_engine;
        static MainThread* s_mainThread;
        static Capture* s_capture;
        internal static readonly Dictionary<IntPtr, Dictionary<string, string>> s_configs = new Dictionary<IntPtr, Dictionary<string, string>>();
        internal static World* s_loadingWorld;
        internal static int s_cachePurges;

        public static RealityEngine* Engine_Get()
        {
            if (s_engine == null)
            {
                s_engine = (RealityEngine*)NativeHeap.New((uint)sizeof(RealityEngine));
                s_engine->hWnd = NativeHeap.New(16);
                s_engine->mainConfig = ConfigFile_Constructor((ConfigFile*)NativeHeap.New(96));
                s_engine->moduleConfig = ConfigFile_Constructor((ConfigFile*)NativeHeap.New(96));
            }
            return s_engine;
        }

        public static bool Engine_ShouldRestartOnGameWin(RealityEngine* engine) { return engine->restartOnGameWin != 0; }
        public static void Engine_ShouldConnectToHost(RealityEngine* engine, bool connect) { engine->shouldConnectToHost = (byte)(connect ? 1 : 0); }
        public static bool Engine_ShouldConnectToHost(RealityEngine* engine) { return engine->shouldConnectToHost != 0; }
        public static void Engine_EnableRestart(RealityEngine* engine, bool restart) { engine->restart = (byte)(restart ? 1 : 0); }
        public static bool Engine_IsDedicated(RealityEngine* engine) { return engine->dedicated != 0; }

        public static void Engine_EnableFramerateCap(RealityEngine* engine, float maxFramesPerSecond)
        {
            engine->maxFramesPerSecond = maxFramesPerSecond;
            engine->framerateCapped = 1;
        }

        public static void Engine_DisableFramerateCap(RealityEngine* engine) { engine->framerateCapped = 0; }

        // A script drives one engine frame itself (loading screens): update and render with its camera
        public static void Engine_UpdateAndRender(RealityEngine* engine, Camera* camera)
        {
            engine->framesUpdated++;
            engine->lastCamera = camera;
        }

        public static MainThread* MT_Get()
        {
            if (s_mainThread == null)
            {
                s_mainThread = (MainThread*)NativeHeap.New((uint)sizeof(MainThread));
                s_mainThread->speedScale = 1f;
                s_mainThread->gameApp = 1;
                s_mainThread->cursorVisible = 1;
                s_mainThread->cursorDrawn = 1;
                s_mainThread->console.chatTeam = -1;
            }
            return s_mainThread;
        }

        public static void MT_PrintStats(MainThread* mt, Canvas* canvas) { mt->statsPrinted++; }
        public static void MT_Shutdown(MainThread* mt) { mt->shutdown = 1; }

        public static float SLOMO_GetSpeedScale(MainThread* mt) { return mt->speedScale; }
        public static void SLOMO_SetSpeedScale(MainThread* mt, float scale) { mt->speedScale = scale < 0 ? 0 : scale; }

        public static void MC_SetCursorVisible(MainThread* mt, bool visible) { mt->cursorVisible = (byte)(visible ? 1 : 0); }
        public static void MC_SetCursorDrawn(MainThread* mt, bool drawn) { mt->cursorDrawn = (byte)(drawn ? 1 : 0); }
        public static bool MC_GetCursorVisible(MainThread* mt) { return mt->cursorVisible != 0; }

        // The console and the chat line are the engine's own GUI
        public static bool MC_HasAnyGUIopen(MainThread* mt) { return mt->console.consoleVisible != 0 || mt->console.chatLineVisible != 0; }

        public static void CON_ShowChat(MainThread* mt) { ShowChatLine(&mt->console, -1, true); }
        public static void CON_ShowTeamChat(MainThread* mt, int team) { ShowChatLine(&mt->console, team, true); }
        public static void CON_HideChat(MainThread* mt) { mt->console.chatLineVisible = 0; }

        static void ShowChatLine(TextConsole* console, int team, bool send)
        {
            console->chatLineVisible = 1;
            console->chatTeam = team;
            console->sendChat = (byte)(send ? 1 : 0);
        }

        // The team chat line of the local player's team, typed but not sent
        public static void ConsoleTEXT_ShowTeamChatNoSend(TextConsole* console) { ShowChatLine(console, console->chatTeam, false); }

        public static void ConsoleTEXT_Render(TextConsole* console, Canvas* canvas)
        {
            if (console->consoleVisible != 0 || console->chatLineVisible != 0)
                console->renders++;
        }

        public static void ConsoleTEXT_HideConsole(TextConsole* console) { console->consoleVisible = 0; }
        public static void ConsoleTEXT_Clear(TextConsole* console) { EngineConsole.Lines.Clear(); }
        public static bool ConsoleTEXT_IsChatLineVisible(TextConsole* console) { return console->chatLineVisible != 0; }
        public static bool ConsoleTEXT_IsConsoleVisible(TextConsole* console) { return console->consoleVisible != 0; }

        public static Capture* CAPTURE_Get()
        {
            if (s_capture == null)
                s_capture = (Capture*)NativeHeap.New((uint)sizeof(Capture));
            return s_capture;
        }

        public static byte* CAPTURE_GetIsRecording() { return &CAPTURE_Get()->isRecording; }

        public static float GetGSeconds() { return (float)EngineClock.Seconds; }

        public static void PRECACHE_PurgeTotalCache() { s_cachePurges++; }
        public static void PRECACHE_SetLoadingWorld(World* world) { s_loadingWorld = world; }

        // A config file: named values, kept beside the 96-byte native object
        public static ConfigFile* ConfigFile_Constructor(ConfigFile* config)
        {
            config->valid = 1;
            s_configs[(IntPtr)config] = new Dictionary<string, string>();
            return config;
        }

        public static void ConfigFile_Destructor(ConfigFile* config)
        {
            config->valid = 0;
            s_configs.Remove((IntPtr)config);
        }

        public static bool ConfigFile_IsValid(ConfigFile* config) { return config != null && config->valid != 0; }
    }

    public static unsafe partial class InternalUtilityMethods
    {
        static InputDevice* s_input;
        static byte* s_profiler;

        public static void* NativeREInputPointer()
        {
            if (s_input == null)
            {
                s_input = (InputDevice*)NativeHeap.New((uint)sizeof(InputDevice));
                s_input->mouseSensitivity = 1f;
                s_input->joystickSensitivity = 1f;
            }
            return s_input;
        }

        public static bool NativeReInput_ControlDown(void* input, int control, int joyIndex) { return EngineInput.Down(control, joyIndex); }
        public static bool NativeReInput_ControlJustPressed(void* input, int control, int joyIndex) { return EngineInput.Pressed(control, joyIndex); }
        public static bool NativeReInput_ControlJustReleased(void* input, int control, int joyIndex) { return EngineInput.Released(control, joyIndex); }

        // Drops the changes of state not yet handled
        public static void NativeReInput_FlushKeyboardBuffer(void* input)
        {
            EngineInput.s_pressed.Clear();
            EngineInput.s_released.Clear();
        }

        public static void NativeReInput_StartRelativeMouseInput(void* input) { ((InputDevice*)input)->relativeMouse = 1; }
        public static void NativeReInput_StopRelativeMouseInput(void* input) { ((InputDevice*)input)->relativeMouse = 0; }
        public static bool NativeReInput_MouseInvertPitch(void* input) { return ((InputDevice*)input)->invertPitch != 0; }
        public static void NativeReInput_SetMouseInvertPitch(void* input, bool invert) { ((InputDevice*)input)->invertPitch = (byte)(invert ? 1 : 0); }
        public static float NativeReInput_GetMouseSensitivity(void* input) { return ((InputDevice*)input)->mouseSensitivity; }
        public static void NativeReInput_SetMouseSensitivity(void* input, float value) { ((InputDevice*)input)->mouseSensitivity = value; }
        public static float NativeReInput_GetJoystickSensitivity(void* input) { return ((InputDevice*)input)->joystickSensitivity; }
        public static void NativeReInput_SetJoystickSensitivity(void* input, float value) { ((InputDevice*)input)->joystickSensitivity = value; }

        static float Joy(void* input, int joyIndex, int axis) { return EngineInput.Axis(joyIndex, axis) * ((InputDevice*)input)->joystickSensitivity; }
        public static float NativeReInput_GetJoyX(void* input, int joyIndex) { return Joy(input, joyIndex, 0); }
        public static float NativeReInput_GetJoyY(void* input, int joyIndex) { return Joy(input, joyIndex, 1); }
        public static float NativeReInput_GetJoyZ1(void* input, int joyIndex) { return Joy(input, joyIndex, 2); }
        public static float NativeReInput_GetJoyZ2(void* input, int joyIndex) { return Joy(input, joyIndex, 3); }
        public static float NativeReInput_GetJoyXRot(void* input, int joyIndex) { return Joy(input, joyIndex, 4); }
        public static float NativeReInput_GetJoyYRot(void* input, int joyIndex) { return Joy(input, joyIndex, 5); }

        // The input settings read from a config file, and written back to the one they came from
        public static void NativeReInput_LoadInputConfig(void* input, ConfigFile* config)
        {
            InputDevice* device = (InputDevice*)input;
            Dictionary<string, string> values;
            device->config = config;
            if (!NativeMethods.s_configs.TryGetValue((IntPtr)config, out values))
                return;
            string v;
            if (values.TryGetValue("MouseSensitivity", out v)) device->mouseSensitivity = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
            if (values.TryGetValue("JoystickSensitivity", out v)) device->joystickSensitivity = float.Parse(v, System.Globalization.CultureInfo.InvariantCulture);
            if (values.TryGetValue("InvertPitch", out v)) device->invertPitch = (byte)(v == "1" ? 1 : 0);
        }

        public static void NativeReInput_SaveInputConfig(void* input)
        {
            InputDevice* device = (InputDevice*)input;
            Dictionary<string, string> values;
            ConfigFile* config = device->config != null ? device->config : NativeMethods.Engine_Get()->mainConfig;
            if (!NativeMethods.s_configs.TryGetValue((IntPtr)config, out values))
                return;
            values["MouseSensitivity"] = device->mouseSensitivity.ToString(System.Globalization.CultureInfo.InvariantCulture);
            values["JoystickSensitivity"] = device->joystickSensitivity.ToString(System.Globalization.CultureInfo.InvariantCulture);
            values["InvertPitch"] = device->invertPitch != 0 ? "1" : "0";
        }

        // The mini timer measures wall-clock milliseconds between start and stop
        public static void NativeTimer_Start(MiniTimer* timer) { timer->startTicks = Stopwatch.GetTimestamp(); }

        public static float NativeTimer_Stop(MiniTimer* timer)
        {
            return (float)((Stopwatch.GetTimestamp() - timer->startTicks) * 1000.0 / Stopwatch.Frequency);
        }

        // The profiler: FX draws +52, frames +68, physics/game/FX ms +100/+104/+108, frame start +112
        public static void* NativeREProfilerPointer()
        {
            if (s_profiler == null)
            {
                s_profiler = (byte*)NativeHeap.New(128);
                *(long*)(s_profiler + 112) = Stopwatch.GetTimestamp();
            }
            return s_profiler;
        }

        // Closes the frame's sample: the game time of the frame that ended, one frame more
        public static void NativeProfiler_Update(void* profiler)
        {
            byte* p = (byte*)profiler;
            long now = Stopwatch.GetTimestamp();
            *(float*)(p + 104) = (float)((now - *(long*)(p + 112)) * 1000.0 / Stopwatch.Frequency);
            *(long*)(p + 112) = now;
            *(int*)(p + 68) += 1;
        }

        public static float NativeProfiler_GetTotalMS(void* profiler)
        {
            byte* p = (byte*)profiler;
            return *(float*)(p + 100) + *(float*)(p + 104) + *(float*)(p + 108);
        }
    }
}
