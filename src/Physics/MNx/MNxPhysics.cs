/*
 * Static entry point from scripts to the native physics singleton and the contact-report
 * singleton, and both are looked up again on every access. Actor creation gives each new native
 * actor the current MNxActor.s_nxActorsIndex, stores the managed wrapper in MNxActor.s_nxActors
 * under that key, and then advances the index. DestroyNxActor uses the index held in the actor's
 * native userData to remove the entry again. Actors and joints go either into the main scene or
 * into the Fx scene, but the material calls with the Fx suffix make the same native calls as their
 * plain counterparts. Contacts are read by starting an iteration, stepping through pairs, patches
 * and points, and then stopping it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public class MNxPhysics
    {
        /// <summary>
        /// Nothing is cached, so each use calls GetInstance again.
        /// </summary>
        private static unsafe NovodexPhysics* Instance
        {
            get
            {
                return NovodexPhysics.GetInstance();
            }
        }

        private static unsafe NovodexContactReport* ContactReport
        {
            get
            {
                return NovodexContactReport.GetInstance();
            }
        }

        public static unsafe bool IsPhysXInstalled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The native flag is numeric, and any nonzero value counts as installed.
                return Instance->NovodexInstalled != 0;
            }
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool IsPhysXHWInstalled()
        {
            return Instance->IsPhysXHWInstalled();
        }

        public static unsafe bool SimulationStopped
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // This flag belongs to the engine core, not to the physics instance.
                return EngineCore.GetInstance()->SimulationStopped;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                EngineCore.GetInstance()->SimulationStopped = value;
            }
        }

        public static unsafe void Initialize()
        {
            Instance->Initialize();
        }

        public static unsafe void Shutdown()
        {
            Instance->Shutdown();
        }

        public static unsafe MNxActor CreateNxActor(MNxActorDescBase nxActorDesc, MActor Parent, int AdditionScene)
        {
            // The index is passed to native code before it is used as the registry key. For
            // example, with s_nxActorsIndex at 5, the actor is created with 5, registered under 5,
            // and the index becomes 6. When creation fails, null is returned and the index is not
            // advanced.
            NxActor* nativeActor = Instance->CreateNxActor(Instance->GetScene(AdditionScene), 
                        nxActorDesc.m_actorDesc, MNxActor.s_nxActorsIndex);
            if ( nativeActor != null)
            { 
                MNxActor actor = new MNxActor(nativeActor);
                actor.Parent = Parent;
                MNxActor.s_nxActors.Add(MNxActor.s_nxActorsIndex, actor);
                MNxActor.s_nxActorsIndex++;
                return actor;
            }
            return null;
        }

        /// <summary>
        /// Same registration as above, but in the default scene from the argument-less GetScene.
        /// </summary>
        public static unsafe MNxActor CreateNxActor(MNxActorDescBase nxActorDesc, MActor Parent)
        {
            NxActor* nativeActor = Instance->CreateNxActor(Instance->GetScene(), nxActorDesc.m_actorDesc, MNxActor.s_nxActorsIndex);
            if ( nativeActor != null)
            { 
                MNxActor actor = new MNxActor(nativeActor);
                actor.Parent = Parent;
                MNxActor.s_nxActors.Add(MNxActor.s_nxActorsIndex, actor);
                MNxActor.s_nxActorsIndex++;
                return actor;
            }
            return null;
        }

        /// <summary>
        /// This overload leaves Parent unset and otherwise registers the actor exactly as the
        /// others do.
        /// </summary>
        public static unsafe MNxActor CreateNxActor(MNxActorDescBase nxActorDesc)
        {
            NxActor* nativeActor = Instance->CreateNxActor(Instance->GetScene(), nxActorDesc.m_actorDesc, MNxActor.s_nxActorsIndex);
            if ( nativeActor != null)
            { 
                MNxActor actor = new MNxActor(nativeActor);
                MNxActor.s_nxActors.Add(MNxActor.s_nxActorsIndex, actor);
                MNxActor.s_nxActorsIndex++;
                return actor;
            }
            return null;
        }

        public static unsafe MNxScene GetFxScene()
        {
            // A new wrapper is made on every call. When no Fx scene exists it wraps a null
            // pointer, which IsUsingFxScene checks for.
            return new MNxScene(Instance->FxScene);
        }

        public static unsafe MNxScene GetScene(int i)
        {
            return new MNxScene(Instance->GetScene(i));
        }

        public static unsafe MNxScene GetScene()
        {
            return new MNxScene(Instance->Scene);
        }

        public static unsafe void CreateCCDFromActor(MNxActor actor)
        {
            Instance->CreateCCDActor(actor.m_actor);
        }

        public static unsafe MNxActor CreateNxActorFx(MNxActorDescBase nxActorDesc, MActor Parent)
        {
            // Same registration as CreateNxActor, but the actor is created in the Fx scene.
            NxActor* nativeActor = Instance->CreateNxActor(Instance->GetFxScene(), 
                        nxActorDesc.m_actorDesc, MNxActor.s_nxActorsIndex);
            if ( nativeActor != null)
            { 
                MNxActor actor = new MNxActor(nativeActor);
                actor.Parent = Parent;
                MNxActor.s_nxActors.Add(MNxActor.s_nxActorsIndex, actor);
                MNxActor.s_nxActorsIndex++;
                return actor;
            }
            return null;
        }

        public static unsafe MNxActor CreateNxActorFx(MNxActorDescBase nxActorDesc)
        {
            NxActor* nativeActor = Instance->CreateNxActor(Instance->GetFxScene(), 
                        nxActorDesc.m_actorDesc, MNxActor.s_nxActorsIndex);
            if ( nativeActor != null)
            { 
                MNxActor actor = new MNxActor(nativeActor);
                MNxActor.s_nxActors.Add(MNxActor.s_nxActorsIndex, actor);
                MNxActor.s_nxActorsIndex++;
                return actor;
            }
            return null;
        }

        public static unsafe MNxJoint CreateNxJoint(MNxJointDesc nxJointDesc)
        {
            // A wrapper is returned whatever the native call gives back, unlike
            // CreateSpringAndDamperEffector, which returns null when creation fails.
            return new MNxJoint(Instance->CreateNxJoint(nxJointDesc.m_jointDesc));
        }

        public static unsafe MNxJoint CreateNxJointFx(MNxJointDesc nxJointDesc)
        {
            return new MNxJoint(Instance->CreateNxJointFx(nxJointDesc.m_jointDesc));
        }

        public static unsafe void DestroyNxJoint(MNxJoint nxJoint)
        {
            Instance->DestroyNxJoint(nxJoint.m_joint);
        }

        public static unsafe void DestroyNxJointFx(MNxJoint nxJoint)
        {
            Instance->DestroyNxJointFx(nxJoint.m_joint);
        }

        public static unsafe MNxSpringAndDamperEffector CreateSpringAndDamperEffector(MNxSpringAndDamperEffectorDesc desc)
        {
            NxSpringAndDamperEffector* effector = Instance->CreateSpringAndDamperEffector(desc.m_sadeDesc);
            // Returns null when native creation fails.
            return effector != null ? new MNxSpringAndDamperEffector(effector) : null;
        }

        public static unsafe void DestroyNxActor(MNxActor nxActor)
        {
            NxActor* nativeActor = nxActor.m_actor;
            // An actor that has already been destroyed has a null pointer, so a second call does
            // nothing.
            if (nativeActor != null)
            {
                NxActorData* actorData = nativeActor->userData;
                if (actorData != null)
                {
                    // The registry key is read from the actor's native userData. Actors without
                    // userData skip removal but are still destroyed.
                    if ( MNxActor.s_nxActors.Contains(actorData->Index))
                    {
                         MNxActor.s_nxActors.Remove(actorData->Index);
                    }
                }
                nxActor.UserObject = null;
                nxActor.Parent = null;
                Instance->DestroyNxActor(nxActor.m_actor);
                // Clearing the pointer marks the wrapper as dead for later calls.
                nxActor.m_actor = null;
            }
        }

        public static unsafe void WorldPhysicsUnrest(MVector unrestForce)
        {
            Instance->ApplyUnrestForce(*unrestForce.m_vector);
        }

        public static unsafe ushort CreateMaterial(float friction, float restitution)
        {
            // The native call takes restitution before friction, the reverse of this method's
            // parameters. The returned index is narrowed to ushort.
            return (ushort) Instance->CreateNxMaterial(restitution, friction);
        }

        public static unsafe ushort CreateMaterialFx(float friction, float restitution)
        {
            // Identical to CreateMaterial, because the Fx variant uses the same native material
            // call.
            return (ushort) Instance->CreateNxMaterial(restitution, friction);
        }

        public static unsafe ushort AddMaterial(MNxMaterialDesc materialDesc)
        {
            // The index is narrowed to ushort, as in CreateMaterial.
            return (ushort) Instance->CreateNxMaterial(materialDesc.m_material);
        }

        public static unsafe ushort AddMaterialFx(MNxMaterialDesc materialDesc)
        {
            return (ushort) Instance->CreateNxMaterial(materialDesc.m_material);
        }

        public static unsafe void ReleaseMaterial(int MaterialIndex)
        {
            // Releases by the same index that the create calls returned, widened to int.
            Instance->ReleaseNxMaterial(MaterialIndex);
        }

        public static unsafe void ReleaseMaterialFx(int MaterialIndex)
        {
            Instance->ReleaseNxMaterial(MaterialIndex);
        }

        public static unsafe void SetMaterialProperties(int materialIndex, float friction, float restitution)
        {
            // Restitution comes before friction here too, matching CreateNxMaterial.
            Instance->SetNxMaterialProperties(materialIndex, restitution, friction);
        }

        public static unsafe void SetMaterialPropertiesFx(int materialIndex, float friction, float restitution)
        {
            // Same native call as SetMaterialProperties.
            Instance->SetNxMaterialProperties(materialIndex, restitution, friction);
        }

        public static unsafe void ContactStartIteration()
        {
            // Call this before the GoNext methods and ContactStopIteration afterwards.
            ContactReport->ContactStartIteration();
        }

        public static unsafe void ContactStopIteration()
        {
            ContactReport->ContactStopIteration();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ContactGoNextPair()
        {
            // Each GoNext method returns false once its level of the contact report runs out,
            // which ends that loop.
            return ContactReport->ContactGoNextPair();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ContactGoNextPatch()
        {
            return ContactReport->ContactGoNextPatch();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool ContactGoNextPoint()
        {
            return ContactReport->ContactGoNextPoint();
        }

        public static unsafe MNxShape ContactGetShape(int PairIndex)
        {
            // Returns null when the report has no shape at that index.
            NxShape* shape = ContactReport->ContactGetShape(PairIndex);
            if (shape != null)
            {
                return new MNxShape(shape);
            }
            else
            {
                return null;
            }
        }

        public static unsafe void UpdateFluids(MCamera camera, float deltaTime)
        {
            Instance->UpdateFluids(camera.m_camera, deltaTime);
        }

        public static unsafe void PushBackScene(MNxSceneDesc sceneIn)
        {
            Instance->CreatePushBackScene(sceneIn.sceneDesc);
        }

        public static unsafe void BeginNxUpdate()
        {
            // Begin and End bracket one update of the main scene. The Fx pair does the same for
            // the Fx scene.
            Instance->StartNxPhysics(false);
        }

        public static unsafe void EndNxUpdate()
        {
            Instance->EndNxPhysics();
        }

        public static unsafe void BeginFxUpdate()
        {
            Instance->StartFxPhysics(false);
        }

        public static unsafe void EndFxUpdate()
        {
            Instance->EndFxPhysics();
        }

        public static unsafe void Reset()
        {
            Instance->ResetPhysics();
        }

        public static unsafe void InitializeFxScene()
        {
            Instance->InitializeFxScene();
        }

        public static unsafe bool PhysXEnabled
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Numeric native flag, where nonzero means enabled.
                return Instance->Enabled != 0;
            }
        }

        public static unsafe bool IsUpdatingNxScene
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Instance->IsUpdatingScene();
            }
        }

        public static unsafe bool IsUpdatingFxScene
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return Instance->IsUpdatingFxScene();
            }
        }

        public static unsafe bool IsUsingFxScene
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Derived from the Fx scene pointer: true only when an Fx scene exists.
                return Instance->FxScene != null;
            }
        }
    }
}
