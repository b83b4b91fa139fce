/*
 * Wraps a native Actor for script code and links the two in both directions. Each wrapper receives
 * a new integer key, which is stored in the native Key field and in the static s_actors table, so
 * GetFromActor can find the wrapper from a native pointer. Most properties read and write native
 * fields through m_actor. The many empty virtual methods are hooks for subclasses. Serialization
 * uses reflection over public properties, and disposal through Dispose or the finalizer ends in
 * CleanUp, which unlinks the wrapper from its world list and the key table.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;

namespace ScriptingSystem
{
    [Browsable(false), UnSerializable]
    public unsafe partial class MActor : MarshalByRefObject, IDisposable
    {
        // The unmanaged class
        internal Actor* m_actor;
        /// <summary>
        /// Set after either dispose path has run CleanUp. CleanUp checks this flag and the m_actor
        /// null test, so a second call does nothing.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// Counter for the next key to hand out, shared by every wrapper. It starts at 0, goes up
        /// once per InitFromActor and is never lowered, so keys of removed wrappers are not reused.
        /// </summary>
        public static int s_actorsKey = 0;
        /// <summary>
        /// This wrapper's own key: an instance field despite its name, copied into the native Key
        /// field.
        /// </summary>
        public int s_actorKey;
        /// <summary>
        /// Maps key to wrapper. Entries are added in InitFromActor and removed in CleanUp.
        /// Hashtable.Add throws if the key is already present.
        /// </summary>
        public static Hashtable s_actors = new Hashtable();

        public static int STATE_ONGROUND = 1;

        /// <summary>
        /// Kept in step with world.MActors by the constructor, SetWorld and CleanUp. Assigning this
        /// public field directly leaves the world list unchanged, so use SetWorld.
        /// </summary>
        public MWorld MyWorld;

        public int Team = 0;

        // Location of the actor in the world
        MVector m_location;
        /// <summary>
        /// These three wrappers are built once, in InitFromActor, from the addresses of the native
        /// fields. The Location, Rotation and Velocity getters always return these same objects.
        /// </summary>
        MMatrix m_rotation;
        MVector m_velocity;
        /// <summary>
        /// Null when the native actor had no model at init time. The MyModel setter keeps this
        /// field and the native pointer in step.
        /// </summary>
        MModel m_mymodel;

        /// <summary>
        /// Joins the world list before InitFromActor, so the wrapper is in MActors before it has a
        /// key.
        /// </summary>
        internal MActor(MWorld world, Actor* nativeActor)
        {
            MyWorld = world;
            if (world != null) 
                world.MActors.Add(this);
            InitFromActor(nativeActor);
        }

        // The native actor and world the engine's spawn is creating a script actor for
        [ThreadStatic] internal static MWorld s_spawnWorld;
        /// <summary>
        /// Thread-static, so each thread has its own pair. The spawn must set both on the same
        /// thread before the protected constructor runs, because that constructor reads them to
        /// find its world and native actor.
        /// </summary>
        [ThreadStatic] internal static IntPtr s_spawnActor;

        // Script classes derive from MActor: the spawn creates them for the actor it is spawning
        protected MActor() : this(s_spawnWorld, (Actor*)s_spawnActor)
        {
        }

        // Wraps the native actor and registers the wrapper under a new key
        internal void InitFromActor(Actor* nativeActor)
        {
            m_actor = nativeActor;
            // Example: if s_actorsKey is 5, this wrapper takes key 5, the counter becomes 6, the
            // native Key becomes 5 and s_actors[5] refers to this wrapper.
            s_actorKey = s_actorsKey;
            s_actorsKey += 1;
            m_actor->Key = s_actorKey;
            s_actors.Add(s_actorKey, this);

            // Built from the addresses of the native fields rather than from their values.
            m_location = new MVector(&(m_actor->Location));
            m_rotation = new MMatrix(&(m_actor->Rotation));
            m_velocity = new MVector(&(m_actor->Velocity));
            // With no native model, m_mymodel stays null and the MyModel getter returns null.
            if (m_actor->MyModel != null)
                m_mymodel = new MModel(m_actor->MyModel);
        }

        // Called each frame by LogicCore.TickWorld while the actor lives
        public virtual void Tick()
        {
        }

        public string Name
        {
            // Converts the native string's C pointer into a new managed string on each get. The
            // setter stores null as an empty string.
            get { return new string(Module1.StdStringCStr(&(m_actor->m_name))); }
            set { Module1.StdStringAssign(&(m_actor->m_name), value ?? ""); }
        }

        // The public properties that are not [UnSerializable], as name and text value
        internal ArrayList SerializableValues()
        {
            // Keeps properties that are readable, writable and not indexers, and that lack
            // UnSerializable, including when it is inherited. Public fields such as Team and
            // MyWorld are not properties, so they are never written. Values go through ToString
            // and null becomes an empty string: a Friction of 0.5 yields the entry Friction / 0.5.
            // Name is included because it is read-write and unmarked.
            ArrayList values = new ArrayList();
            foreach (System.Reflection.PropertyInfo property in GetType().GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0 &&
                    !property.IsDefined(typeof(UnSerializableAttribute), true))
                {
                    object value = property.GetValue(this, null);
                    values.Add(new DictionaryEntry(property.Name, value == null ? "" : value.ToString()));
                }
            }
            return values;
        }

        // Writes the actor's serializable properties as attributes of the map's XML node
        internal void Serialize(void* XMLsystem, void* node)
        {
            // Each entry becomes one XML attribute named after the property.
            foreach (DictionaryEntry entry in SerializableValues())
                Module1.XMLSetAttribute(XMLsystem, node, (string)entry.Key, (string)entry.Value);
        }

        // Writes the actor's serializable properties to the binary map file, a "name=value" line each
        internal void Serialize(_iobuf* file)
        {
            foreach (DictionaryEntry entry in SerializableValues())
            {
                // Example line: "Friction=0.5\n", encoded as UTF-8. The fixed block pins the array
                // so fwrite receives a stable pointer, and it writes line.Length single bytes.
                byte[] line = System.Text.Encoding.UTF8.GetBytes(entry.Key + "=" + entry.Value + "\n");
                fixed (byte* bytes = line)
                    Module1.fwrite(bytes, 1, (uint)line.Length, file);
            }
        }

        /// <summary>
        /// Runs only while the wrapper is undisposed and m_actor is set. Only the explicit path
        /// zeroes the native LifeTime and calls DisposeResources, and it does so before unlinking.
        /// Both paths then remove the wrapper from the world list and from s_actors, using the
        /// native Key, and null m_actor so later calls are skipped.
        /// </summary>
        internal void CleanUp(bool disposing)
        {
            if (!this.disposed && m_actor != null)
            {
                if (disposing)
                {
                    m_actor->LifeTime = 0;
                    this.DisposeResources();
                }

                MWorld pScriptWorld = MyWorld;
                if (pScriptWorld != null)
                {
                    pScriptWorld.MActors.Remove(this);
                }

                s_actors.Remove(m_actor->Key);

                m_actor = null;
            }
        }

        /// <summary>
        /// The Hashtable indexer returns null for an unknown key. The result is therefore null for
        /// a null pointer, for an actor that never had a wrapper and for one already cleaned up.
        /// </summary>
        public static MActor GetFromActor(Actor* actor)
        {
            if (actor == null)
            {
                return null;
            }

            object o = s_actors[actor->Key];
            return (MActor)o;
        }

        private void DisposeManaged()
        {
            // CleanUp runs before the flag is set, because CleanUp itself tests the flag.
            CleanUp(true);
            disposed = true;
        }

        private void DisposeUnmanaged()
        {
            // Finalizer path: skips LifeTime and DisposeResources.
            CleanUp(false);
            disposed = true;
        }

        // Protected Methods 
        protected virtual void DisposeResources()
        {
        }

        // Overridable
        public virtual void Triggered(MActor Trigger)
        {
        }

        /// <summary>
        /// Empty, like the other virtual hooks below; subclasses override it to react.
        /// </summary>
        public virtual void Reset(String ResetData)
        {
        }

        public virtual void AddImpulse(MVector impulse)
        {
        }

        public void AddDropShadowPartner(MActor partner)
        {
            // Passes the partner's native pointer, so a null partner throws before reaching native
            // code.
            m_actor->AddDropShadowPartner(partner.m_actor);
        }

        public void RemoveDropShadowPartner(MActor partner)
        {
            m_actor->RemoveDropShadowPartner(partner.m_actor);
        }

        public void CopyInclusionExclusionList(MActor source)
        {
            m_actor->CopyInclusionsExclusions(source.m_actor);
        }

        /// <summary>
        /// The exclusion list holds native RefHandles, not pointers. The GetExclusionList methods
        /// turn handles back into wrappers through the world lookup.
        /// </summary>
        public void AddToExclusionList(MActor actor)
        {
            m_actor->AddExclusion(actor.m_actor->RefHandle);
        }

        public void RemoveFromExclusionList(MActor actor)
        {
            m_actor->RemoveExclusion(actor.m_actor->RefHandle);
        }

        public bool ExclusionListContains(MActor actor)
        {
            return m_actor->ExclusionListContains(actor.m_actor->RefHandle);
        }

        public ArrayList GetExclusionListActors()
        {
            // Resolves each stored handle through the native world. Handles that no longer
            // resolve, or whose actor has no wrapper, are skipped, so the result can be shorter
            // than ExclusionList.
            ArrayList ActorList = new ArrayList();
            Actor* pActor;

            if (m_actor->ExclusionList.Count > 0)
            {
                for (int iExcluded = 0; iExcluded < m_actor->ExclusionList.Count; iExcluded++)
                {
                    pActor = m_actor->world->LookupActorByHandle
                        (m_actor->ExclusionList[iExcluded]);

                    MActor mActor = null;

                    if (pActor != null)
                    {
                        mActor = MActor.GetFromActor(pActor);
                    }

                    if (mActor != null)
                    {
                        ActorList.Add(mActor);
                    }
                }
            }

            return ActorList;
        }

        public ArrayList GetExclusionListPrefabs()
        {
            // Same walk as GetExclusionListActors, but keeps only actors whose native Prefab flag
            // is set and which MPrefab.GetFromActor maps to a wrapper.
            ArrayList PrefabList = new ArrayList();
            Actor* pActor;

            if (m_actor->ExclusionList.Count > 0)
            {
                for (int iExcluded = 0; iExcluded < m_actor->ExclusionList.Count; iExcluded++)
                {
                    pActor = m_actor->world->LookupActorByHandle
                        (m_actor->ExclusionList[iExcluded]);

                    MPrefab pPrefab = null;

                    if (pActor != null && pActor->Prefab == true)
                    {
                        pPrefab = MPrefab.GetFromActor(pActor);
                    }

                    if (pPrefab != null)
                    {
                        PrefabList.Add(pPrefab);
                    }
                }
            }

            return PrefabList;
        }

        ~MActor()
        {
            // Finalizer path: only unlinks the wrapper, without zeroing LifeTime or calling
            // DisposeResources.
            this.Dispose(false);
        }

        public virtual void Clone(MActor dest)
        {
        }

        /// <summary>
        /// Moves the wrapper from the current world's list to the new one. Passing the same world
        /// does nothing, and passing null removes it from every list.
        /// </summary>
        protected internal virtual void SetWorld(MWorld world)
        {
            MWorld currentWorld = MyWorld;

            if (world != currentWorld)
            {
                if (currentWorld != null)
                {
                    currentWorld.MActors.Remove(this);
                }

                MyWorld = world;

                if (world != null)
                {
                    world.MActors.Add(this);
                }
            }
        }

        protected internal Actor* GetUnmanagedActor()
        {
            // Null after CleanUp.
            return m_actor;
        }

        public virtual void GUIDS_Update(System.Collections.ArrayList newGuids)
        {
        }

        public virtual void SelectedInEditor()
        {
        }

        public virtual void UnSelectedInEditor()
        {
        }

        public virtual void SimulationReset()
        {
        }

        public virtual void PostRender(MCamera camera)
        {
        }

        public virtual void HDRRender(MCamera camera)
        {
        }

        public virtual void MotionBlurRender(MCamera camera)
        {
        }

        public virtual void PreRender(MCamera camera)
        {
        }

        public virtual void OnRender(MCamera camera)
        {
        }

        public virtual void DeserializationComplete()
        {
        }

        public virtual void Landed(MVector hitVelocity)
        {
        }

        public virtual void Server_Activate(MActor activator, MVector activationPoint)
        {
        }

        public virtual void ProcessInput()
        {
        }

        /// <summary>
        /// Default is no physics actor; subclasses may override it.
        /// </summary>
        public virtual MNxActor GetNxActor()
        {
            return null;
        }

        public virtual void RigidBodyContact(MCollisionInfo info)
        {
        }

        public virtual void UpdateCamera()
        {
        }

        public virtual void Server_HandleNetworkKeyInput(bool isDown, int NetworkKeyHandle)
        {
        }

        public virtual void Server_HandleNetworkMouseUpdate(float mouseYaw, float mousePitch)
        {
        }

        public bool HasWorld()
        {
            int bHasWorld = 1;
            // Tests the native world pointer, not MyWorld; the two are set separately.
            if (m_actor->world == null)
                bHasWorld = 0;

            return (bHasWorld != 0);
        }

        public virtual void Touched(MActor other, MCollisionInfo info)
        {
        }

        public virtual void UnTouched(MActor other)
        {
        }

        public MVector GetCollisionBoxMax()
        {
            // Passes the native max corner by value. The CollisionBox property, by contrast, wraps
            // the box's address.
            return new MVector(m_actor->CollisionBox.max);
        }

        public MVector GetCollisionBoxMin()
        {
            return new MVector(m_actor->CollisionBox.min);
        }

        [UnSerializable,
        Browsable(false)]
        public float Opacity
        {
            get
            {
                return m_actor->Opacity;
            }
            set
            {
                // Alpha blending is turned on whenever opacity is below 1. Examples: 0.5 gives 1,
                // and 1.0 or 1.2 gives 0.
                m_actor->Opacity = value;
                int alphaBlending = 0;
                if (m_actor->Opacity < 1.0f)
                    alphaBlending = 1;
                m_actor->MaterialAlphaBlending = (sbyte)alphaBlending;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool ForceBSPUpdate
        {
            get
            {
                return m_actor->ForceBSPUpdate;
            }
            set
            {
                m_actor->ForceBSPUpdate = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public int GuidData1
        {
            get
            {
                // Exposes one of three integer parts of the native UniqueID. CompareActorGUIDS and
                // GetActorWithGUID match on these three.
                return m_actor->UniqueID.data1;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public int GuidData2
        {
            get
            {
                return m_actor->UniqueID.data2;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public int GuidData3
        {
            get
            {
                return m_actor->UniqueID.data3;
            }
        }

        public static bool CompareActorGUIDS(MActor actor1, MActor actor2)
        {
            // Two nulls count as equal and exactly one null as unequal. Otherwise data1 to data3
            // must all match.
            if ((actor1 == null) || (actor2 == null))
            {
                if ((actor1 == null) && (actor2 == null))
                {
                    return true;
                }

                return false;
            }
            else
            {
                if ((actor1.GuidData1 == actor2.GuidData1) &&
                    (actor1.GuidData2 == actor2.GuidData2) &&
                    (actor1.GuidData3 == actor2.GuidData3))
                {
                    return true;
                }
            }

            return false;
        }

        public static MActor GetActorWithGUID(MWorld world, int data1, int data2, int data3, string data4)
        {
            // Scans world.MActors in order and returns the first actor whose data1 to data3 match.
            // The result is null for a null world, an empty list or no match.
            if (world == null)
            {
                return null;
            }

            MActor t;
            int index = 0;
            if (0 < world.MActors.Count)
            {
                do
                {
                    t = (MActor)(world.MActors[index]);
                    if ((t.GuidData1 == data1) &&
                        (t.GuidData2 == data2) &&
                        (t.GuidData3 == data3))
                    {
                        return t;
                    }

                    index++;
                }
                while (index < world.MActors.Count);
            }

            return null;
        }

        public MModel GetMyModel()
        {
            // Unlike the MyModel property, this builds a new wrapper on each call. With no native
            // model it returns MModel() rather than null.
            uint modelPointer = (uint)(m_actor->MyModel);
            if (modelPointer != 0)
            {
                return new MModel(modelPointer);
            }
            else
            {
                return new MModel();
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool IsSelected
        {
            get
            {
                return m_actor->IsSelected;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool BakeTransformation
        {
            get
            {
                return m_actor->BakeTransformation;
            }
            set
            {
                m_actor->BakeTransformation = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool ForceDropShadowRedraw
        {
            get
            {
                return m_actor->ForceDropShadowRedraw;
            }
            set
            {
                m_actor->ForceDropShadowRedraw = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool HasIncludeExcludeList
        {
            get
            {
                return m_actor->HasIncludeExcludeList;
            }
            set
            {
                m_actor->HasIncludeExcludeList = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool UpdateMyModelLighting
        {
            get
            {
                return m_actor->UpdateMyModelLighting;
            }
            set
            {
                m_actor->UpdateMyModelLighting = value;
            }
        }

        public float LODRatio
        {
            get
            {
                return m_actor->LODRatio;
            }
            set
            {
                m_actor->LODRatio = value;
            }
        }

        public float VisibleDistanceRatio
        {
            get
            {
                return m_actor->VisibleDistanceRatio;
            }
            set
            {
                m_actor->VisibleDistanceRatio = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool AutoUpdateModelTransformation
        {
            get
            {
                return m_actor->AutoUpdateModelTransformation;
            }
            set
            {
                m_actor->AutoUpdateModelTransformation = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MActor Parent
        {
            get
            {
                // Null when there is no parent or the parent has no wrapper. A null value clears
                // the native parent.
                return MActor.GetFromActor(m_actor->GetParent());
            }
            set
            {
                if (value != null)
                {
                    m_actor->SetParent(value.m_actor);
                }
                else
                {
                    m_actor->SetParent(null);
                }
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MBBox CollisionBox
        {
            get
            {
                // A new wrapper around the native box's address on each get.
                return new MBBox(&(m_actor->CollisionBox));
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MActor AllowIncludeExcludeLight
        {
            get
            {
                // Same pointer mapping as Parent, applied to ExcludeLightActor.
                return MActor.GetFromActor(m_actor->ExcludeLightActor);
            }
            set
            {
                if (value != null)
                {
                    m_actor->ExcludeLightActor = value.m_actor;
                }
                else
                {
                    m_actor->ExcludeLightActor = null;
                }
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool AllowLightIncludeExclude
        {
            get
            {
                return m_actor->AllowLightIncludeExclude;
            }
            set
            {
                m_actor->AllowLightIncludeExclude = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MActor IgnoreActor
        {
            get
            {
                return MActor.GetFromActor(m_actor->IgnoreActor);
            }
            set
            {
                if (value != null)
                {
                    m_actor->IgnoreActor = value.m_actor;
                }
                else
                {
                    m_actor->IgnoreActor = null;
                }
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MModel MyModel
        {
            get
            {
                return this.m_mymodel;
            }
            set
            {
                if (value != null)
                {
                    m_mymodel = value;
                    // Stores the wrapper and its native model pointer together, so the getter and
                    // the native actor agree.
                    m_actor->MyModel = m_mymodel.m_model;
                }
                else
                {
                    m_mymodel = null;
                    m_actor->MyModel = null;
                }
            }
        }

        [UnSerializable,
        Browsable(false)]
        public float mass
        {
            get
            {
                return m_actor->mass;
            }
            set
            {
                m_actor->mass = value;
            }
        }

        public float Friction
        {
            get
            {
                return m_actor->Friction;
            }
            set
            {
                m_actor->Friction = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public virtual bool IsLight
        {
            get
            {
                // Always false here; light subclasses can override it.
                return false;
            }
        }

        public Shadows ShadowType
        {
            get
            {
                return m_actor->ShadowType;
            }
            set
            {
                m_actor->ShadowType = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool Exportable
        {
            get
            {
                return m_actor->Exportable;
            }
            set
            {
                m_actor->Exportable = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MMaterial GroundMat
        {
            get
            {
                // A new wrapper on each get, or null when the native actor has no ground material.
                uint materialPointer = (uint)(m_actor->ActorGroundMat);
                if (materialPointer != 0)
                {
                    return new MMaterial(materialPointer);
                }
                else
                {
                    return null;
                }
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool Prefab
        {
            get
            {
                return m_actor->Prefab;
            }
            set
            {
                m_actor->Prefab = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool StaticObject
        {
            get
            {
                return m_actor->StaticObject;
            }
            set
            {
                m_actor->StaticObject = value;
            }
        }

        public bool AllowOcclusionTest
        {
            get
            {
                return m_actor->AllowOcclusionTest;
            }
            set
            {
                m_actor->AllowOcclusionTest = value;
            }
        }

        public virtual bool GhostObject
        {
            get
            {
                return m_actor->GhostObject;
            }
            set
            {
                m_actor->GhostObject = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool Selectable
        {
            get
            {
                return m_actor->Selectable;
            }
            set
            {
                m_actor->Selectable = value;
            }
        }

        public virtual bool IsHidden
        {
            get
            {
                return m_actor->IsHidden;
            }
            set
            {
                m_actor->IsHidden = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool DropShadowHighRez
        {
            get
            {
                return m_actor->DropShadowHighRez;
            }
            set
            {
                m_actor->DropShadowHighRez = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool ForceDrawDropShadow
        {
            get
            {
                return m_actor->ForceDropShadowDraw;
            }
            set
            {
                m_actor->ForceDropShadowDraw = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public int UserInt
        {
            get
            {
                return m_actor->UserInt;
            }
            set
            {
                m_actor->UserInt = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public float UserFloat
        {
            get
            {
                return m_actor->UserFloat;
            }
            set
            {
                m_actor->UserFloat = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool IsFrozen
        {
            get
            {
                return m_actor->IsFrozen;
            }
            set
            {
                m_actor->IsFrozen = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public float LifeTime
        {
            get
            {
                return m_actor->LifeTime;
            }
            set
            {
                m_actor->LifeTime = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public int CurrentState
        {
            get
            {
                return m_actor->CurrentState;
            }
            set
            {
                m_actor->CurrentState = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public PHYSICS_FLAGS PhysicsFlags
        {
            get
            {
                return m_actor->PhysicsFlags;
            }
            set
            {
                m_actor->PhysicsFlags = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public COLLISION_FLAGS CollisionFlags
        {
            get
            {
                return m_actor->CollisionFlags;
            }
            set
            {
                m_actor->CollisionFlags = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public uint UserCollisionFlag
        {
            get
            {
                return m_actor->UserCollisionFlags;
            }
            set
            {
                m_actor->UserCollisionFlags = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public uint IgnoreUserCollisionFlags
        {
            get
            {
                return m_actor->IgnoreUserCollisionFlags;
            }
            set
            {
                m_actor->IgnoreUserCollisionFlags = value;
            }
        }

        public bool CollidesRays
        {
            get
            {
                return m_actor->CollidesRays;
            }
            set
            {
                m_actor->CollidesRays = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public bool UpdateIndoorOutdoorState
        {
            get
            {
                return m_actor->UpdateIndoorOutdoorState;
            }
            set
            {
                m_actor->UpdateIndoorOutdoorState = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public float IndoorOutdoorStateUpdateRate
        {
            get
            {
                return m_actor->IndoorOutdoorStateUpdateRate;
            }
            set
            {
                m_actor->IndoorOutdoorStateUpdateRate = value;
            }
        }

        public virtual bool Inside
        {
            get
            {
                return m_actor->IsInside;
            }
            set
            {
                m_actor->IsInside = value;
            }
        }

        public virtual bool Outside
        {
            get
            {
                return m_actor->IsOutside;
            }
            set
            {
                m_actor->IsOutside = value;
            }
        }

        public virtual bool AcceptsDecals
        {
            get
            {
                return m_actor->AcceptsDecals;
            }
            set
            {
                m_actor->AcceptsDecals = value;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MVector Location
        {
            get
            {
                return m_location;
            }
            set
            {
                // Copies the given vector into the native field. The m_location wrapper returned
                // by the getter stays the same object. A null value throws.
                m_actor->Location = *value.m_vector;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MVector Velocity
        {
            get
            {
                return m_velocity;
            }
            set
            {
                m_actor->Velocity = *value.m_vector;
            }
        }

        [UnSerializable,
        Browsable(false)]
        public MMatrix Rotation
        {
            get
            {
                // Has no setter; change rotation through the returned matrix.
                return m_rotation;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // Explicit disposal takes the managed path, and the finalizer takes the unmanaged one.
            if (disposing)
            {
                DisposeManaged();
            }
            else
            {
                DisposeUnmanaged();
            }
        }

        // methods below implement the IDisposable interface
        public void Dispose()
        {
            Dispose(true);
            // Stops the finalizer from running again after an explicit dispose.
            GC.SuppressFinalize(this);
        }
    }
}
