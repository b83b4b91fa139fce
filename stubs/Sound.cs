// Stand-in for the engine's XACT-style sound: sound banks (loaded from a bank file, holding the sounds
// taken from them by name), wave banks and 3D sound emitters. It keeps what it is given; no device plays.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;

[StructLayout(LayoutKind.Explicit, Size = 24)]
public unsafe partial struct Sound
{
    [FieldOffset(0)] public sbyte* Name;
    [FieldOffset(8)] public SoundBank* Bank;
    [FieldOffset(16)] public float Volume;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe partial struct SoundBank
{
    [FieldOffset(0)] public sbyte* File;
    [FieldOffset(8)] public int SoundCount;
}

[StructLayout(LayoutKind.Explicit, Size = 16)]
public unsafe partial struct WaveBank
{
    [FieldOffset(0)] public sbyte* File;
}

// 48 bytes: position, velocity, orientation, volume, distances
[StructLayout(LayoutKind.Explicit, Size = 48)]
public partial struct SoundEmitter
{
    [FieldOffset(0)] public Vector Position;
    [FieldOffset(12)] public Vector Velocity;
    [FieldOffset(24)] public Vector Front;
    [FieldOffset(36)] public float Volume;
    [FieldOffset(40)] public float MinDistance;
    [FieldOffset(44)] public float MaxDistance;
}

public static unsafe class SoundStandIn
{
    internal static readonly Dictionary<IntPtr, List<IntPtr>> s_bankSounds = new Dictionary<IntPtr, List<IntPtr>>();
    public static readonly List<IntPtr> Emitters = new List<IntPtr>();
}

namespace ScriptingSystem
{
    public static unsafe partial class NativeMethods
    {
        public static SoundBank* SoundBank_Load(sbyte* file)
        {
            SoundBank* bank = (SoundBank*)NativeHeap.New((uint)sizeof(SoundBank));
            bank->File = NativeHeap.NewString(new string(file));
            SoundStandIn.s_bankSounds[(IntPtr)bank] = new List<IntPtr>();
            return bank;
        }

        // The bank's sound of that name (the same one each time it is asked for)
        public static Sound* SoundBank_GetSound(SoundBank* bank, sbyte* name)
        {
            List<IntPtr> sounds;
            if (!SoundStandIn.s_bankSounds.TryGetValue((IntPtr)bank, out sounds))
                return null;
            string n = new string(name);
            foreach (IntPtr s in sounds)
                if (new string(((Sound*)s)->Name) == n)
                    return (Sound*)s;
            Sound* sound = (Sound*)NativeHeap.New((uint)sizeof(Sound));
            sound->Name = NativeHeap.NewString(n);
            sound->Bank = bank;
            sound->Volume = 1f;
            sounds.Add((IntPtr)sound);
            bank->SoundCount = sounds.Count;
            return sound;
        }

        public static void SoundBank_Destroy(SoundBank* bank)
        {
            List<IntPtr> sounds;
            if (SoundStandIn.s_bankSounds.TryGetValue((IntPtr)bank, out sounds))
                foreach (IntPtr s in sounds)
                {
                    NativeHeap.Delete(((Sound*)s)->Name);
                    NativeHeap.Delete((void*)s);
                }
            SoundStandIn.s_bankSounds.Remove((IntPtr)bank);
            NativeHeap.Delete(bank->File);
            NativeHeap.Delete(bank);
        }

        public static void WaveBank_Destroy(WaveBank* bank)
        {
            NativeHeap.Delete(bank->File);
            NativeHeap.Delete(bank);
        }

        public static SoundEmitter* SoundEmitter_Constructor(SoundEmitter* e)
        {
            e->Front = new Vector(0, 0, 1);
            e->Volume = 1f;
            e->MinDistance = 1f;
            e->MaxDistance = 100f;
            SoundStandIn.Emitters.Add((IntPtr)e);
            return e;
        }

        public static void SoundEmitter_Destructor(SoundEmitter* e)
        {
            SoundStandIn.Emitters.Remove((IntPtr)e);
        }
    }
}
