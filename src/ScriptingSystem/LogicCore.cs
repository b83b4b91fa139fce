/*
 * Defines the game logic object as a set of virtual hooks for frame, tick, render, map-load,
 * console and network events. The defaults do nothing or return false or null, and a subclass
 * overrides them. A single instance can be published through the static s_logicCore so that static
 * entry points such as LogicCore_ResetSimulation can reach it. The shared world helpers walk a
 * world's actor list by index, cast each entry to MActor, and forward a tick or a render pass only
 * to actors whose MyWorld is that same world. Ticking and post-rendering also skip actors whose
 * LifeTime is zero.
 */
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public partial class LogicCore
    {
        /// <summary>
        /// LogicCore_ResetSimulation forwards to this instance, and while it is null that call does
        /// nothing.
        /// </summary>
        static public LogicCore s_logicCore;

        #region Class Methods

        #region C++ Methods

        /// <summary>
        /// The constructor does not set s_logicCore, so the instance must be stored there
        /// separately before the static forwarder can reach it.
        /// </summary>
        unsafe public LogicCore()
        {
        }

        /// <summary>
        /// By default this returns false, and the U1 attribute marshals the result as a one-byte
        /// value when it crosses to unmanaged code.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public virtual bool FrameRender()
        {
            return false;
        }

        /// <summary>
        /// By default this returns false, marshalled as a single byte like FrameRender.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public virtual bool TickApplication()
        {
            return false;
        }

        unsafe public virtual void WorldLoadProgress(float percent, string status)
        {
        }

        unsafe public virtual void ResetSimulation()
        {
        }

        /// <summary>
        /// This static entry point dispatches through the virtual ResetSimulation on s_logicCore,
        /// so a subclass override runs. With no instance assigned it returns without doing
        /// anything.
        /// </summary>
        unsafe public static void LogicCore_ResetSimulation()
        {
            if (s_logicCore != null)
                s_logicCore.ResetSimulation();
        }

        unsafe public virtual void Initialize()
        {
        }

        /// <summary>
        /// By default this returns null, so a caller gets no world unless a subclass overrides it.
        /// IsServer is marshalled as one byte.
        /// </summary>
        unsafe public virtual MWorld LoadMap(string mapFileName, [MarshalAs(UnmanagedType.U1)] bool IsServer)
        {
            return null;
        }

        unsafe public virtual void ResolutionChanged(int newWidth, int newHeight)
        {
        }

        /// <summary>
        /// Actors are ticked only when MHelpers.DeltaTime is positive, so a zero or negative step
        /// skips every actor. Count is read again on each pass, so the bound follows changes made
        /// to the list while actors tick. An actor is ticked only if its MyWorld is this world and
        /// its LifeTime is not zero; an entry with LifeTime 0 is passed over.
        /// </summary>
        unsafe public virtual void TickWorld(MWorld world)
        {
            if (MHelpers.DeltaTime > 0)
            {
                for (int i = 0; i < world.MActors.Count; i++)
                {
                    if (((MActor)world.MActors[i]).MyWorld == world && ((MActor)world.MActors[i]).LifeTime != 0)
                        ((MActor)world.MActors[i]).Tick();
                }
            }
        }

        /// <summary>
        /// This pass uses the same filter as TickWorld (this world and a nonzero LifeTime) but runs
        /// whatever DeltaTime is.
        /// </summary>
        unsafe public virtual void PostRender(MWorld world, MCamera camera)
        {
            for (int i = 0; i < world.MActors.Count; i++)
            {
                if (((MActor)world.MActors[i]).MyWorld == world && ((MActor)world.MActors[i]).LifeTime != 0)
                    ((MActor)world.MActors[i]).PostRender(camera);
            }
        }

        /// <summary>
        /// Unlike TickWorld and PostRender, this pass and the OnRender, HDRRender and
        /// MotionBlurRender passes below check only world membership, so actors with a LifeTime of
        /// zero still receive them.
        /// </summary>
        unsafe public virtual void PreRender(MWorld world, MCamera camera)
        {
            for (int i = 0; i < world.MActors.Count; i++)
            {
                if (((MActor)world.MActors[i]).MyWorld == world)
                    ((MActor)world.MActors[i]).PreRender(camera);
            }
        }

        unsafe public virtual void OnRender(MWorld world, MCamera camera)
        {
            for (int i = 0; i < world.MActors.Count; i++)
            {
                if (((MActor)world.MActors[i]).MyWorld == world)
                    ((MActor)world.MActors[i]).OnRender(camera);
            }
        }

        unsafe public virtual void HDRRender(MWorld world, MCamera camera)
        {
            for (int i = 0; i < world.MActors.Count; i++)
            {
                if (((MActor)world.MActors[i]).MyWorld == world)
                    ((MActor)world.MActors[i]).HDRRender(camera);
            }
        }

        unsafe public virtual void MotionBlurRender(MWorld world, MCamera camera)
        {
            for (int i = 0; i < world.MActors.Count; i++)
            {
                if (((MActor)world.MActors[i]).MyWorld == world)
                    ((MActor)world.MActors[i]).MotionBlurRender(camera);
            }
        }

        unsafe public virtual void ShutDown()
        {
        }

        unsafe public virtual void WorldLoaded(MWorld loadWorld)
        {
        }

        unsafe public virtual void ProcessConsoleCommand(MNetworkClient client, string command)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public virtual bool ProcessLocalConsoleCommand(string command)
        {
            return false;
        }

        unsafe public virtual void Server_ProcessClientMessage(MNetworkClient client, byte msgType)
        {
        }

        unsafe public virtual void NetworkClientJoined(MNetworkClient client)
        {
        }

        unsafe public virtual void NetworkClientLeft(MNetworkClient client)
        {
        }

        /// <summary>
        /// The default marks the client authorized in native code through its m_networkClient
        /// handle, then returns an empty string. An override that does not make that call does not
        /// authorize the client here.
        /// </summary>
        unsafe public virtual string NetworkClientAuthorize(MNetworkClient client)
        {
            Module1.NetworkClientSetAuthorized(client.m_networkClient, true);
            return "";
        }

        unsafe public virtual void ReloadPreferences()
        {
        }

        unsafe public virtual void Client_ConnectedToServer(string hostAddress)
        {
        }

        unsafe public virtual void Client_LostServer()
        {
        }
        #endregion

        #endregion
    }    
}
