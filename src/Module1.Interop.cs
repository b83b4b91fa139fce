using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;
using ScriptingSystem;

// Global functions (Entry points)
unsafe internal partial class Module1
{

    #region Global Functions

    internal static float EntityHearingAcutenessGetAcuteness(Kaim.CEntityHearingAcuteness* aa)
    {
        return *(float*)((byte*)aa + 4);
    }

    internal static void EntityHearingAcutenessSetAcuteness(Kaim.CEntityHearingAcuteness* aa, float hearingAcuteness)
    {
        *(float*)((byte*)aa + 4) = hearingAcuteness >= 0f ? hearingAcuteness : 0f;
    }

    internal static float EntityHeightGetHeight(Kaim.CEntityHeight * aa)
    {
        return *(float*)((byte*)aa + 4);
    }

    internal static void EntityHeightSetHeight(Kaim.CEntityHeight* aa, float height)
    {
        *(float*)((byte*)aa + 4) = height;
    }

    internal static void EntityKneePositionSetKneePosition(Kaim.CEntityKneePosition* aa, Kaim.CVector * kneePosition)
    {
        *(float*)((byte*)aa + 4) = *(float*)kneePosition;
        *(float*)((byte*)aa + 8) = *(float*)((byte*)kneePosition + 4);
        *(float*)((byte*)aa + 12) = *(float*)((byte*)kneePosition + 8);
    }

    internal static Kaim.CVector * EntityKneePositionGetKneePosition(Kaim.CEntityKneePosition* aa, Kaim.CVector* ret)
    {
        *(float*)ret = *(float*)((byte*)aa + 4);
        *(float*)((byte*)ret + 4) = *(float*)((byte*)aa + 8);
        *(float*)((byte*)ret + 8) = *(float*)((byte*)aa + 12);
        return ret;
    }

    internal static float EntityMaxSpeedGetMaxSpeed(Kaim.CEntityMaxSpeed* aa)
    {
        return *(float*)((byte*)aa + 4);
    }

    internal static void EntityMaxSpeedSetMaxSpeed(Kaim.CEntityMaxSpeed* aa, float maxSpeed)
    {
        *(float*)((byte*)aa + 4) = maxSpeed;
    }

    internal static Int32 EntityTeamSideGetTeam(Kaim.CEntityTeamSide* aa)
    {
        return *(int*)((byte*)aa + 4);
    }

    internal static void EntityTeamSideSetTeam(Kaim.CEntityTeamSide* aa, Int32 entityTeam)
    {
        *(int*)((byte*)aa + 4) = entityTeam;
    }

    internal static float EntityVisualAcutenessGetDistance(Kaim.CEntityVisualAcuteness* aa)
    {
        return *(float*)((byte*)aa + 4);
    }

    internal static void EntityVisualAcutenessSetDistance(Kaim.CEntityVisualAcuteness* aa, float distance)
    {
        *(float*)((byte*)aa + 4) = distance >= 0f ? distance : 0f;
    }

    internal static float EntityVisualAcutenessGetAngle(Kaim.CEntityVisualAcuteness* aa)
    {
        return *(float*)((byte*)aa + 8);
    }

    internal static float EntityWidthGetWidth(Kaim.CEntityWidth* aa)
    {
        return *(float*)((byte*)aa + 4);
    }

    internal static void EntityWidthSetWidth(Kaim.CEntityWidth* aa, float width)
    {
        *(float*)((byte*)aa + 4) = width;
    }

    internal static float EntityLengthGetLength(Kaim.CEntityLength* aa)
    {
        return *(float*)((byte*)aa + 4);
    }

    internal static void EntityLengthSetLength(Kaim.CEntityLength* aa, float length)
    {
        *(float*)((byte*)aa + 4) = length;
    }

    internal static Int32 EntityHealthGetHealth(Kaim.CEntityHealth* aa)
    {
        return *(int*)((byte*)aa + 4);
    }

    internal static void EntityHealthSetHealth(Kaim.CEntityHealth* aa, Int32 Health)
    {
        *(int*)((byte*)aa + 4) = Health;
    }

    internal static Int32 EntityHealthGetMaxHealth(Kaim.CEntityHealth* aa)
    {
        return *(int*)((byte*)aa + 8);
    }

    internal static void EntityHealthSetMaxHealth(Kaim.CEntityHealth* aa, Int32 MaxHealth)
    {
        *(int*)((byte*)aa + 8) = MaxHealth;
    }

    internal static void EntityTorsoOrientationSetTorsoOrientation(Kaim.CEntityTorsoOrientation* aa, Kaim.CVector * orientation)
    {
        *(float*)((byte*)aa + 4) = *(float*)orientation;
        *(float*)((byte*)aa + 8) = *(float*)((byte*)orientation + 4);
        *(float*)((byte*)aa + 12) = *(float*)((byte*)orientation + 8);
    }

    internal static Kaim.CVector * EntityTorsoOrientationGetTorsoOrientation(Kaim.CEntityTorsoOrientation* aa)
    {
        return (Kaim.CVector*)((byte*)aa + 4);
    }

    internal static byte EntityCanFlyGetCanFly(Kaim.CEntityCanFly* aa)
    {
        return *((byte*)aa + 4);
    }

    internal static void EntityCanFlySetCanFly(Kaim.CEntityCanFly* aa, byte canFly)
    {
        *((byte*)aa + 4) = canFly;
    }

    internal static float ActionAcceleration(Kaim.CActionAcceleration* aa)
    {
        return *(float*)((byte*)aa + 8);
    }

    internal static void ActionAccelerationSetAcceleration(Kaim.CActionAcceleration* aa, float acc)
    {
        *(float*)((byte*)aa + 8) = acc;
        *((byte*)aa + 4) = 1;
    }

    internal static byte ActionCrouchGetCrouching(Kaim.CActionCrouch* aa)
    {
        return *((byte*)aa + 8);
    }

    internal static void ActionCrouchSetCrouching(Kaim.CActionCrouch* aa, byte isCrouching)
    {
        *((byte*)aa + 8) = isCrouching;
        *((byte*)aa + 4) = 1;
    }

    internal static float ActionHeadRotateGetPitch(Kaim.CActionHeadRotate* aa)
    {
        return *(float*)((byte*)aa + 8);
    }

    internal static void ActionHeadRotateSetPitch(Kaim.CActionHeadRotate* aa, float pitch)
    {
        *(float*)((byte*)aa + 8) = pitch;
        *((byte*)aa + 4) = 1;
    }

    internal static float ActionHeadRotateGetYaw(Kaim.CActionHeadRotate* aa)
    {
        return *(float*)((byte*)aa + 12);
    }

    internal static void ActionHeadRotateSetYaw(Kaim.CActionHeadRotate* aa, float yaw)
    {
        *(float*)((byte*)aa + 12) = yaw;
        *((byte*)aa + 4) = 1;
    }

    internal static float ActionTorsoRotateGetYaw(Kaim.CActionTorsoRotate* aa)
    {
        return *(float*)((byte*)aa + 12);
    }

    internal static void ActionTorsoRotateSetYaw(Kaim.CActionTorsoRotate* aa, float yaw)
    {
        *(float*)((byte*)aa + 12) = yaw;
        *((byte*)aa + 4) = 1;
    }

    internal static byte ActionJumpGetJumping(Kaim.CActionJump* aa)
    {
        return *((byte*)aa + 8);
    }

    internal static void ActionJumpSetJumping(Kaim.CActionJump* aa, byte isJumping)
    {
        *((byte*)aa + 8) = isJumping;
        *((byte*)aa + 4) = 1;
    }

    internal static float ActionRotateGetYaw(Kaim.CActionRotate* aa)
    {
        return *(float*)((byte*)aa + 8);
    }

    internal static void ActionRotateSetYaw(Kaim.CActionRotate* aa, float yaw)
    {
        *(float*)((byte*)aa + 8) = yaw;
        *((byte*)aa + 4) = 1;
    }

    internal static void ActionShootSetDirection(Kaim.CActionShoot* aa, Kaim.CVector * dir)
    {
        *(float*)((byte*)aa + 8) = *(float*)dir;
        *(float*)((byte*)aa + 12) = *(float*)((byte*)dir + 4);
        *(float*)((byte*)aa + 16) = *(float*)((byte*)dir + 8);
        *((byte*)aa + 4) = 1;
    }

    internal static Kaim.CVector * ActionShootGetDirection(Kaim.CActionShoot* aa)
    {
        return (Kaim.CVector*)((byte*)aa + 8);
    }

    internal static void ActionShootSetShooting(Kaim.CActionShoot* aa, byte isShooting)
    {
        *((byte*)aa + 32) = isShooting;
        *((byte*)aa + 4) = 1;
    }

    internal static byte ActionShootIsShooting(Kaim.CActionShoot* aa)
    {
        return *((byte*)aa + 32);
    }

    internal static float ActionSpeed(Kaim.CActionSpeed* aa)
    {
        return *(float*)((byte*)aa + 8);
    }

    internal static void ActionSpeedSetSpeed(Kaim.CActionSpeed* aa, float speed)
    {
        *(float*)((byte*)aa + 8) = speed;
        *((byte*)aa + 4) = 1;
    }

    internal static float ActionSteering(Kaim.CActionSteering* aa)
    {
        return *(float*)((byte*)aa + 8);
    }

    internal static void ActionSteeringSetSteering(Kaim.CActionSteering* aa, float steering)
    {
        *(float*)((byte*)aa + 8) = steering;
        *((byte*)aa + 4) = 1;
    }

    internal static byte ActionActivateGetActivating(Kaim.CActionActivate* aa)
    {
        return *((byte*)aa + 8);
    }

    internal static void ActionActivateSetActivating(Kaim.CActionActivate* aa, byte isActivating)
    {
        *((byte*)aa + 8) = isActivating;
        *((byte*)aa + 4) = 1;
    }

    internal static float ActionVerticalSpeed(Kaim.CActionVerticalSpeed* aa)
    {
        return *(float*)((byte*)aa + 8);
    }

    internal static void ActionVerticalSpeedSetVerticalSpeed(Kaim.CActionVerticalSpeed* aa, float verticalSpeed)
    {
        *(float*)((byte*)aa + 8) = verticalSpeed;
        *((byte*)aa + 4) = 1;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    internal static Kaim.CVertex * op_AssignCopyCVertex(Kaim.CVertex* aa, Kaim.CVertex* vertex)
    {
        Kaim.CVector* point = (Kaim.CVector*)((byte*)aa + 4);
        *(float*)point = 0f;
        *(float*)((byte*)point + 4) = 0f;
        *(float*)((byte*)point + 8) = 0f;
        *(int*)aa = *(int*)vertex;
        *(float*)point = *(float*)((byte*)vertex + 4);
        *(float*)((byte*)point + 4) = *(float*)((byte*)vertex + 8);
        *(float*)((byte*)point + 8) = *(float*)((byte*)vertex + 12);
        *(int*)((byte*)aa + 16) = *(int*)((byte*)vertex + 16);
        return aa;
    }

    internal static Kaim.CVertex * CopyContructor(Kaim.CVertex* aa, Kaim.CVertex* vertex)
    {
        *(int*)aa = *(int*)vertex;
        *(float*)((byte*)aa + 4) = *(float*)((byte*)vertex + 4);
        *(float*)((byte*)aa + 8) = *(float*)((byte*)vertex + 8);
        *(float*)((byte*)aa + 12) = *(float*)((byte*)vertex + 12);
        *(int*)((byte*)aa + 16) = *(int*)((byte*)vertex + 16);
        return aa;
    }

    [System.Runtime.CompilerServices.SpecialName()]
    internal static Kaim.CEdge * op_AssignCopyCEdge(Kaim.CEdge* aa, Kaim.CEdge* edge)
    {
        *(int*)aa = *(int*)edge;
        *(int*)((byte*)aa + 4) = *(int*)((byte*)edge + 4);
        return aa;
    }

    internal static Kaim.CEdge * CopyContructor(Kaim.CEdge* aa, Kaim.CEdge* edge)
    {
        *(int*)aa = *(int*)edge;
        *(int*)((byte*)aa + 4) = *(int*)((byte*)edge + 4);
        return aa;
    }

    internal static Kaim.CPointPair * CopyContructor(Kaim.CPointPair* aa, Kaim.CPointPair* pp)
    {
        *(float*)((byte*)aa + 4) = *(float*)((byte*)pp + 4);
        *(float*)((byte*)aa + 8) = *(float*)((byte*)pp + 8);
        *(float*)((byte*)aa + 12) = *(float*)((byte*)pp + 12);
        *(float*)((byte*)aa + 16) = *(float*)((byte*)pp + 16);
        *(float*)((byte*)aa + 20) = *(float*)((byte*)pp + 20);
        *(float*)((byte*)aa + 24) = *(float*)((byte*)pp + 24);
        return aa;
    }

    internal static Kaim.CUdgVertex * CopyContructor(Kaim.CUdgVertex* aa, Kaim.CUdgVertex* v)
    {
        *(float*)((byte*)aa + 4) = *(float*)((byte*)v + 4);
        *(int*)((byte*)aa + 8) = *(int*)((byte*)v + 8);
        *(int*)((byte*)aa + 12) = *(int*)((byte*)v + 12);
        *(int*)((byte*)aa + 16) = *(int*)((byte*)v + 16);
        *(int*)((byte*)aa + 20) = *(int*)((byte*)v + 20);
        *(int*)((byte*)aa + 24) = *(int*)((byte*)v + 24);
        *(int*)((byte*)aa + 28) = *(int*)((byte*)v + 28);
        *(int*)((byte*)aa + 32) = *(int*)((byte*)v + 32);
        *(int*)((byte*)aa + 36) = *(int*)((byte*)v + 36);
        *(int*)((byte*)aa + 40) = *(int*)((byte*)v + 40);
        *((byte*)aa + 44) = *((byte*)v + 44);
        return aa;
    }

    internal static Kaim.CMbSeed * CopyContructor(Kaim.CMbSeed* aa, Kaim.CMbSeed* s)
    {
        *(int*)((byte*)aa + 4) = *(int*)((byte*)s + 4);
        *(int*)((byte*)aa + 8) = *(int*)((byte*)s + 8);
        *(float*)((byte*)aa + 12) = *(float*)((byte*)s + 12);
        *(int*)((byte*)aa + 16) = *(int*)((byte*)s + 16);
        *((byte*)aa + 20) = *((byte*)s + 20);
        return aa;
    }

    internal static Kaim.CMapSegment * CopyContructor(Kaim.CMapSegment* aa, Kaim.CMapSegment* seg)
    {
        *(float*)((byte*)aa + 4) = *(float*)((byte*)seg + 4);
        *(float*)((byte*)aa + 8) = *(float*)((byte*)seg + 8);
        *(float*)((byte*)aa + 12) = *(float*)((byte*)seg + 12);
        *(float*)((byte*)aa + 16) = *(float*)((byte*)seg + 16);
        *(float*)((byte*)aa + 20) = *(float*)((byte*)seg + 20);
        *(float*)((byte*)aa + 24) = *(float*)((byte*)seg + 24);
        *(float*)((byte*)aa + 28) = *(float*)((byte*)seg + 28);
        *(float*)((byte*)aa + 32) = *(float*)((byte*)seg + 32);
        *(float*)((byte*)aa + 36) = *(float*)((byte*)seg + 36);
        *((byte*)aa + 40) = *((byte*)seg + 40);
        *(int*)((byte*)aa + 44) = *(int*)((byte*)seg + 44);
        *(int*)((byte*)aa + 48) = *(int*)((byte*)seg + 48);
        return aa;
    }

    // Small utility functions to handle vector conversions
    internal static void ConvertREVectorToCVector(Kaim.CVector* kyv, Vector* rev)
    {
        *(float*)kyv = *(float*)rev;
        *(float*)((byte*)kyv + 4) = *(float*)((byte*)rev + 4);
        *(float*)((byte*)kyv + 8) = *(float*)((byte*)rev + 8);
    }

    internal static void ConvertCVectorToREVector(Vector* rev, Kaim.CVector* kyv)
    {
        *(float*)rev = *(float*)kyv;
        *(float*)((byte*)rev + 4) = *(float*)((byte*)kyv + 4);
        *(float*)((byte*)rev + 8) = *(float*)((byte*)kyv + 8);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SSystemFrameRender()
    {
        if (LogicCore.s_logicCore != null)
        {
            return LogicCore.s_logicCore.FrameRender();
        }
        return false;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool SSystemTickApplication()
    {
        if (LogicCore.s_logicCore != null)
        {
            return LogicCore.s_logicCore.TickApplication();
        }
        return false;
    }

    #endregion Global Functions

    internal static unsafe void SSystemRegisterWorld(World* world)
    {
        MWorld worldManaged = null;

        bool alreadyPresent = false;

        foreach (MWorld w in MWorld.s_worlds.Values)
        {	
            if (w.m_world == world)
            {
                worldManaged = w;
                alreadyPresent = true;
            }
        }

        // Something went wrong, but we still need to work
        // so creating it manually anyway
        if (!alreadyPresent)
        {
            worldManaged = new MWorld(world);
        }

        if (LogicCore.s_logicCore != null)
        {
            LogicCore.s_logicCore.WorldLoaded(worldManaged);
        }
    }

    internal static unsafe void SSystemWorldDelete(World* world)
    {
        MWorld worldManaged = null;

        foreach (MWorld w in MWorld.s_worlds.Values)
        {
            if (w.m_world == world)
            {
                worldManaged = w;
                break;
            }
        }

        if (worldManaged != null)
        {
            worldManaged.Disposed();
        }
    }

    internal static unsafe void SSystemProcessClientMessage( NetworkClient* client, byte msgType )
    {
        if (LogicCore.s_logicCore != null)
        {
            LogicCore.s_logicCore.Server_ProcessClientMessage( new MNetworkClient( client ), msgType );
        }
    }

    internal static unsafe void SSystemActorClient_HandleTickMessage(int index, byte message, void * packetBuffer)
    {
        MNetworkActor actor = null;

        try
        {
            actor = (MNetworkActor )MActor.s_actors[index];

            if (actor != null)
            {
                actor.Client_HandleTickMessage(message, new MReadPacketBuffer( (ReadPacketBuffer*)packetBuffer ) );
            }
        }
        catch (Exception e)
        {
            Helpers.PrintError(e, "Scripting System Exception");
        }
    }

    internal static unsafe void SSystemActorClient_HandleSpawnMessage(int index, byte message, void* packetBuffer)
    {
        MNetworkActor actor = (MNetworkActor) MActor.s_actors[index];

        if (actor != null)
        {
            actor.Client_HandleSpawnMessage(message, new MReadPacketBuffer((ReadPacketBuffer*)packetBuffer));
        }
    }

    internal static unsafe void SSystemActorServer_MakeTickMessages(int index, void* packet)
    {
        MNetworkActor actor = (MNetworkActor)MActor.s_actors[index];

        if (actor != null)
        {
            actor.Server_MakeTickMessages(new MNetworkActorPackets((NetworkActorPackets*)packet));
        }
    }

    internal static void SSystemActorServer_MakeSpawnMessages(int index)
    {
        MNetworkActor actor = (MNetworkActor)MActor.s_actors[index];

        if (actor != null)
        {
            actor.Server_MakeSpawnMessages();
        }
    }

    internal static unsafe void SSystemActorServer_MakeOnJoinSynchMessages(int index, void* client, void** result)
    {
        (*result) = null;

        MNetworkActor actor = (MNetworkActor)MActor.s_actors[index];

        if (actor != null)
        {
            MNetworkActorPackets test = actor.Server_MakeOnJoinSynchMessages(new MNetworkClient((NetworkClient*)client));

            (*result) = test.m_networkActorPackets;
        }
    }

    internal static void SSystemActorServer_HandleNetworkKeyInput(int index, [MarshalAs(UnmanagedType.U1)] bool isDown, int NetworkKeyHandle)
    {
        MNetworkActor actor = (MNetworkActor)MActor.s_actors[index];

        if (actor != null)
        {
            actor.Server_HandleNetworkKeyInput(isDown, NetworkKeyHandle);
        }
    }

    internal static void SSystemActorServer_HandleNetworkMouseUpdate(int index, float mouseYaw, float mousePitch)
    {
        MNetworkActor actor = (MNetworkActor)MActor.s_actors[index];

        if (actor != null)
        {
            actor.Server_HandleNetworkMouseUpdate(mouseYaw, mousePitch);
        }
    }

    internal static unsafe float SSystemActorServer_AdaptiveDegration(int index, void* client)
    {
        MNetworkActor actor = (MNetworkActor)MActor.s_actors[index];
        
        if (actor != null)
        {
            MNetworkClient nw = new MNetworkClient((NetworkClient *)client);
            return actor.Server_AdaptiveDegradation(nw);
        }

        return 1.0f;
    }

    internal static unsafe void SSystemActor_AddImpulse(int index, void * impulse)
    {
        MActor actor = (MActor)MActor.s_actors[index];

        if (actor != null)
        {
            actor.AddImpulse(new MVector(*((Vector*)impulse)));
        }
    }

    internal static unsafe void SSystemActorSetWorld(int index, World* world)
    {
        MWorld managedWorld = null;

        if (world != null)
        {
            bool alreadyPresent = false;

            foreach (MWorld w in MWorld.s_worlds.Values)
            {
                if (w.m_world == world)
                {
                    managedWorld = w;
                    alreadyPresent = true;
                }
            }

            // Something went wrong, but we still need to work
            // so creating it manually anyway
            if (!alreadyPresent)
            {
                managedWorld = new MWorld(world);
            }
        }

        MActor actor = (MActor)MActor.s_actors[index];

        if (actor != null)
        {
            actor.SetWorld(managedWorld);
        }
    }

    internal static void SSystemReloadPreferences()
    {
        if (LogicCore.s_logicCore != null)
        {
            LogicCore.s_logicCore.ReloadPreferences();
        }
    }

    unsafe internal static void SSystemDestroyDomain()
    {
#if DEBUG
        Debug.WriteLine("SSystem:: Destroying the system");
#endif
        System.Collections.IEnumerator enumerator = null;

        try
        {
            if ( LogicCore.s_logicCore != null )
            {
                LogicCore.s_logicCore.ShutDown();
            }

            enumerator = MActor.s_actors.Values.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (((MActor)enumerator.Current).m_actor != null)
                {
                    ((MActor)enumerator.Current).m_actor = null;
                }
            }

            MActor.s_actors.Clear();

            enumerator = MWorld.s_worlds.Values.GetEnumerator();

            while (enumerator.MoveNext())
            {
                if (((MWorld)enumerator.Current).m_world != null)
                {
                    ((MWorld)enumerator.Current).m_world = null;
                }
            }
            
            MWorld.s_worlds.Clear();

            Module1.EngineDomainUnloaded ();
            LogicCore.s_logicCore = null;
            ScriptingEngine.s_assembly = null;
            GC.Collect();
        }
        catch ( Exception e )
        {
            Helpers.PrintError( e, "Exception While Destroying the Scripting System" );
        }
    }

    internal static void LoadCache(string ModuleName) 
    {
        System.IO.TextReader reader = null;
        string[] logdata, objdata;
        string filename = null;
        string filedata = null;
        string temp = null;
        filename = ScriptingEngine.s_tempPath + "\\" + ModuleName + "" + ".log";

        try 
        {
            if (!File.Exists(filename)) 
            {
                /* File Doesn't exist, so no cache available*/
                Debug.WriteLine("SSystem:: Cache file is not found.");
                return;
            }


            /* Clear out the existing caches*/
            ScriptingEngine.s_cache.Clear();

            reader = File.OpenText(filename);

            /* Read the File into the string*/
            filedata = reader.ReadToEnd();

            /* Close the File Once initialized it*/
            reader.Close();

            /* Splitting the Log File*/
            logdata = filedata.Split('\n');

            /* Loop thru each logdata*/
            for (int i = 0; i < logdata.Length; i++) 
            {
                /* Splitting out with delimiter as "|"*/
                objdata = logdata[i].Split('|');

                /* Make sure only to analyse valid data*/
                if (objdata.Length >= 2) 
                {
                    /* Check for the File Existance*/
                    if (File.Exists(objdata[0])) 
                    {
                        /* Get the last write time*/
                        DateTime lwt = File.GetLastWriteTime(objdata[0]);
                        temp = (lwt.ToString());
                        if (objdata[1] == temp) 
                        {
                            ScriptingEngine.s_cache.Add(objdata[0], objdata[1]);
                            Debug.WriteLine("SSystem:: CachedItem: " + objdata[0] + " , " + objdata[1]);
                        }
                    }
                }
            }
        } 
        catch (System.Exception) 
        {
            Debug.WriteLine("SSystem:: Exception while loading  the cache file.");
        }
    }

    // The engine's start of the scripting system: compiles the game's script files into an assembly in
    // the temp path (unless the cache shows them and the assembly unchanged), loads it, and creates and
    // initializes the game's LogicCore
    [return: MarshalAs(UnmanagedType.U1)]
    unsafe static internal bool SSystemInitialize(sbyte* scriptPath, sbyte* tempPath)
    {
        string scripts = new string(scriptPath);
        string moduleName = new DirectoryInfo(scripts).Name;

        try
        {
            ScriptingEngine.s_tempPath = new string(tempPath);
            Directory.CreateDirectory(ScriptingEngine.s_tempPath);
            ScriptingEngine.s_loadedFiles.Clear();
            ScriptingEngine.s_loadedFiles.AddRange(Directory.GetFiles(scripts, "*.cs", SearchOption.AllDirectories));
            ScriptingEngine.s_cache.Clear();
            LoadCache(moduleName);

            ScriptingEngine.s_assemblyFile = null;
            foreach (string cached in ScriptingEngine.s_cache.Keys)
            {
                if (cached.EndsWith(".dll"))
                    ScriptingEngine.s_assemblyFile = cached;
            }
            foreach (string file in ScriptingEngine.s_loadedFiles)
            {
                if (!ScriptingEngine.s_cache.ContainsKey(file))
                    ScriptingEngine.s_assemblyFile = null;
            }
            // a script the cache file names but the folder no longer holds: compile again without it
            if (ScriptingEngine.s_assemblyFile != null && File.ReadAllLines(ScriptingEngine.s_tempPath + "\\" + moduleName + "" + ".log").Length != ScriptingEngine.s_loadedFiles.Count + 1)
                ScriptingEngine.s_assemblyFile = null;

            if (ScriptingEngine.s_assemblyFile == null)
            {
                do
                {
                    ScriptingEngine.s_asmIndex += 1;
                    ScriptingEngine.s_assemblyFile = Path.Combine(ScriptingEngine.s_tempPath, moduleName + ScriptingEngine.s_asmIndex + ".dll");
                } while (File.Exists(ScriptingEngine.s_assemblyFile));

                System.CodeDom.Compiler.CompilerParameters options = new System.CodeDom.Compiler.CompilerParameters();
                options.OutputAssembly = ScriptingEngine.s_assemblyFile;
                options.CompilerOptions = "/unsafe";
                options.ReferencedAssemblies.Add("System.dll");
                options.ReferencedAssemblies.Add("System.Core.dll");
                options.ReferencedAssemblies.Add(typeof(LogicCore).Assembly.Location);
                System.CodeDom.Compiler.CompilerResults results = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromFile(options, (string[])ScriptingEngine.s_loadedFiles.ToArray(typeof(string)));
                if (results.Errors.HasErrors)
                {
                    foreach (System.CodeDom.Compiler.CompilerError error in results.Errors)
                        Console.Error.WriteLine("SSystem:: " + error);
                    return false;
                }

                System.Text.StringBuilder log = new System.Text.StringBuilder();
                foreach (string file in ScriptingEngine.s_loadedFiles)
                    log.Append(file + "|" + File.GetLastWriteTime(file) + "\n");
                log.Append(ScriptingEngine.s_assemblyFile + "|" + File.GetLastWriteTime(ScriptingEngine.s_assemblyFile) + "\n");
                File.WriteAllText(ScriptingEngine.s_tempPath + "\\" + moduleName + "" + ".log", log.ToString());
            }

            ScriptingEngine.s_assembly = System.Reflection.Assembly.LoadFrom(ScriptingEngine.s_assemblyFile);
            foreach (Type type in ScriptingEngine.s_assembly.GetTypes())
            {
                if (type.IsSubclassOf(typeof(LogicCore)) && !type.IsAbstract)
                    LogicCore.s_logicCore = (LogicCore)Activator.CreateInstance(type);
            }
            if (LogicCore.s_logicCore != null)
                LogicCore.s_logicCore.Initialize();
            ScriptingEngine.s_initialized = true;
            return true;
        }
        catch (Exception e)
        {
            Helpers.PrintError(e, "Exception While Starting the Scripting System");
            return false;
        }
    }

    unsafe static internal void SSystemActorClone(int indexSource, int indexDest)
    {
        MActor actorSrc = (MActor)MActor.s_actors[indexSource];
        MActor actorDst = (MActor)MActor.s_actors[indexDest];

        if (actorSrc != null && actorDst != null)
        {
            actorSrc.Clone( actorDst );
            actorDst.DeserializationComplete();
        }
    }

    internal static void SSystemResolutionChanged(int newWidth, int newHeight)
    {
        if (LogicCore.s_logicCore != null)
        {
            LogicCore.s_logicCore.ResolutionChanged(newWidth, newHeight);
        }
    }

    unsafe static internal World* SSystemLoadMap(sbyte* mapfile, [MarshalAs(UnmanagedType.U1)] bool IsServer)
    {
        ScriptingSystem.MWorld managedWorld = null;


        if (LogicCore.s_logicCore != null)
        {
            managedWorld = LogicCore.s_logicCore.LoadMap(new string(mapfile), IsServer);
        }

        if (managedWorld != null)
        {
            return managedWorld.m_world;
        }

        return null;
    }

    internal static unsafe void SSystemActorSerialize(int index, void* XMLsystem, void* node)
    {
        MActor actor = (MActor)MActor.s_actors[index];

        if (actor != null)
        {
            actor.Serialize(XMLsystem, node);
        }
    }

    internal static unsafe void SSystemActorSerializeBin( int index, _iobuf* file )
    {
        MActor actor = (MActor)MActor.s_actors[index];

        if ( actor != null )
        {
            actor.Serialize( file );
        }
    }

    internal static void SSystemActorDeserializationComplete(int index)
    {
        MActor actor = null;

        try
        {
            actor = (MActor)MActor.s_actors[index];

            if (actor != null)
            {
                actor.DeserializationComplete();
            }
        }
        catch (System.Exception e)
        {
            Helpers.PrintError(e, "Scripting System Exception");
        }
    }

    unsafe internal static void SSystemActorLanded(Actor* actor, Vector* hitVelocity)
    {
        MActor actorManaged = (MActor)MActor.s_actors[Module1.ActorGetKey(actor)];

        if (actorManaged != null)
        {
            actorManaged.Landed(new MVector(*hitVelocity));
        }
    }

    unsafe internal static void SSystemActorTouched(void* actor, void* other, void* info)
    {
        MCollisionInfo infoManaged = null;
        MActor otherActorManaged = null;
        MActor actorManaged = null;

        try
        {
            actorManaged = (MActor)MActor.s_actors[Module1.ActorGetKey((Actor*)actor)];

            // in case the actor is being removed from world, collisions are still being reported
            if (actorManaged != null)
            {
                infoManaged = new MCollisionInfo();

                if ( info != null )
                {
                    CollisionInfo* tmp = (CollisionInfo *)info;
                    infoManaged.actualDistance = *(double*)((byte*)info + 8);
                    infoManaged.normal = new MVector(*(Vector*)((byte*)info + 16));
                    infoManaged.point = new MVector(*(Vector*)((byte*)info + 28));
                    if (*(int*)((byte*)info + 48) != 0)
                    {
                        infoManaged.mat = new MMaterial ( *(int*)((byte*)info + 48) );
                    }
                }
                else
                {
                    infoManaged.normal = null;
                    infoManaged.point = null;
                }

                otherActorManaged = null;

                if (other != null)
                {
                    otherActorManaged = MActor.GetFromActor((Actor*)other);
                    infoManaged.touched = otherActorManaged;
                }

                actorManaged.Touched(otherActorManaged, infoManaged);
            }
        }
        catch (System.Exception e)
        {
            Helpers.PrintError(e, "Scripting System Exception");
        }
    }

    unsafe internal static void SSystemActorUnTouched(void* actor, void* other)
    {
        MActor otherActorManaged = null;
        MActor actorManaged = null;

        try
        {
            actorManaged = (MActor)MActor.s_actors[Module1.ActorGetKey((Actor*)actor)];

            // in case the actor is being removed from world, collisions are still being reported
            if (actorManaged != null)
            {

                otherActorManaged = null;

                if (other != null)
                {
                    otherActorManaged = MActor.GetFromActor((Actor*)other);
                }

                actorManaged.UnTouched(otherActorManaged);
            }
        }
        catch (System.Exception e)
        {
            Helpers.PrintError(e, "Scripting System Exception");
        }
    }

    unsafe internal static void SSystemActorsPreRender(void* world, void* camera)
    {
        try
        {
            if (LogicCore.s_logicCore != null)
            {
                MCamera managedCamera = new MCamera(( Camera *)camera);

                LogicCore.s_logicCore.PreRender((ScriptingSystem.MWorld )ScriptingSystem.MWorld.s_worlds[*(int*)((byte*)world + 3028)], managedCamera);
            }
        }
        catch (System.Exception e)
        {
            Helpers.PrintError(e, "Scripting System Exception");
        }
    }

    unsafe internal static void SSystemActorsOnRender(void* world, void* camera)
    {
        try
        {
            if (LogicCore.s_logicCore != null)
            {
                MCamera managedCamera = new MCamera((Camera*)camera);

                LogicCore.s_logicCore.OnRender( ( MWorld )MWorld.s_worlds[ *( int* )( ( byte* )world + 3028 ) ], managedCamera );
            }
        }
        catch (Exception e)
        {
            Helpers.PrintError( e, "Scripting System Exception" );
        }
    }

    unsafe internal static void SSystemActorsHDRRender( void* world, void* camera )
    {
        try
        {
            if ( LogicCore.s_logicCore != null )
            {
                MCamera managedCamera = new MCamera( ( Camera* )camera );

                LogicCore.s_logicCore.HDRRender( ( MWorld )MWorld.s_worlds[ *( int* )( ( byte* )world + 3028 ) ], managedCamera );
            }
        }
        catch ( Exception e )
        {
            Helpers.PrintError( e, "Scripting System Exception" );
        }
    }
}
