/*
 * Wraps an entity that the AI world creates from a definition, with the host actor's native
 * pointer passed in. The constructor registers the entity under a key and reaches its action
 * through two pointers: the brain at offset 24 of the entity, then the action at offset 24 of that
 * brain. The attribute properties fetch slots by index 0 to 8 and wrap each in a fresh object.
 * Position, OriAngles, OriVector and Speed read and write floats in place in the native entity.
 */
using System.Collections;
using System.Runtime.InteropServices;

namespace ScriptingSystem
{
    public unsafe class MKynapseEntity
    {
        internal unsafe KynapseEntity* m_kyEntity;
        public MActor m_host;
        public MKynapseAction m_Action;
        internal static int s_entitiesKey = 0;
        internal static Hashtable s_entities = new Hashtable();

        // The AI world creates the entity from its definition with the actor as user data, with the
        // definition's brain and action; the entity keeps its managed index for the SSystemEntity* callbacks.
        public unsafe MKynapseEntity(MKynapseEntityDefinition entityDef, MActor actor, uint mask)
        {
            this.m_host = actor;
            // The mask is cast to int; unchecked by default, so a value above int.MaxValue keeps
            // its bits and becomes negative.
            this.m_kyEntity = (KynapseEntity*)Module1.KynapseAICreateEntity(null, null, entityDef.m_entitydef, (int)mask, actor.m_actor);
            Module1.KynapseEntitySetManagedIndex(this.m_kyEntity, s_entitiesKey);
            s_entities.Add(s_entitiesKey, this);
            s_entitiesKey = s_entitiesKey + 1;
            // MKynapseAction(MKynapseBrain) reads the same brain slot, so both wrap one native
            // action; this wrapper is not entered in s_actions.
            this.m_Action = new MKynapseAction((Kaim.CAction*)*(int*)(*(byte**)((byte*)this.m_kyEntity + 24) + 24));
        }

        /// <summary>
        /// Each index fetches the slot whose kind matches the wrapper class; every read makes a new
        /// wrapper over it.
        /// </summary>
        public MKynapseEntityMaxSpeed MaxSpeed { get { return new MKynapseEntityMaxSpeed(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 0)); } }
        public MKynapseEntityTeamSide TeamSide { get { return new MKynapseEntityTeamSide(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 1)); } }
        public MKynapseEntityVisualAcuteness VisualAcuteness { get { return new MKynapseEntityVisualAcuteness(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 2)); } }
        public MKynapseEntityWidth Width { get { return new MKynapseEntityWidth(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 3)); } }
        public MKynapseEntityCanFly CanFly { get { return new MKynapseEntityCanFly(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 4)); } }
        public MKynapseEntityHealth Health { get { return new MKynapseEntityHealth(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 5)); } }
        public MKynapseEntityHearingAcuteness HearingAcuteness { get { return new MKynapseEntityHearingAcuteness(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 6)); } }
        public MKynapseEntityHeight Height { get { return new MKynapseEntityHeight(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 7)); } }
        public MKynapseEntityLength Length { get { return new MKynapseEntityLength(Kyap.CEntity_GetAttribute((Kaim.CEntity*)this.m_kyEntity, 8)); } }

        /// <summary>
        /// Returns the native entity as is, for callers that need the raw pointer.
        /// </summary>
        public KynapseEntity* GetUnmanagedEntity()
        {
            return this.m_kyEntity;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetInput()
        {
            return false;
        }

        /// <summary>
        /// Position is three floats at offsets 48, 52 and 56; the getter builds an MVector from
        /// their values, so the entity moves only when Position is assigned.
        /// </summary>
        public MVector Position
        {
            get
            {
                byte* entity = (byte*)this.m_kyEntity;
                return new MVector(*(float*)(entity + 48), *(float*)(entity + 52), *(float*)(entity + 56));
            }
            set
            {
                // Reads the argument's m_vector, so a null MVector throws NullReferenceException.
                Vector* vectorPtr = value.m_vector;
                byte* entity = (byte*)this.m_kyEntity;
                *(float*)(entity + 48) = *(float*)vectorPtr;
                *(float*)(entity + 52) = *(float*)((byte*)vectorPtr + 4);
                *(float*)(entity + 56) = *(float*)((byte*)vectorPtr + 8);

            }
        }
        public MVector OriAngles
        {
            get
            {
                byte* entity = (byte*)this.m_kyEntity;
                // The first two floats are swapped: if offsets 60, 64 and 68 hold 10, 20 and 30,
                // the getter returns (20, 10, 30), and the setter writes them back to the same
                // places.
                return new MVector(*(float*)(entity + 64), *(float*)(entity + 60), *(float*)(entity + 68));
            }
            set
            {
                Vector* vectorPtr = value.m_vector;
                byte* entity = (byte*)this.m_kyEntity;
                *(float*)(entity + 64) = *(float*)vectorPtr;
                *(float*)(entity + 60) = *(float*)((byte*)vectorPtr + 4);
                *(float*)(entity + 68) = *(float*)((byte*)vectorPtr + 8);

            }
        }

        /// <summary>
        /// OriVector keeps x, y and z in order at offsets 72, 76 and 80, with no swap.
        /// </summary>
        public MVector OriVector
        {
            get
            {
                byte* entity = (byte*)this.m_kyEntity;
                return new MVector(*(float*)(entity + 72), *(float*)(entity + 76), *(float*)(entity + 80));
            }
            set
            {
                Vector* vectorPtr = value.m_vector;
                byte* entity = (byte*)this.m_kyEntity;
                *(float*)(entity + 72) = *(float*)vectorPtr;
                *(float*)(entity + 76) = *(float*)((byte*)vectorPtr + 4);
                *(float*)(entity + 80) = *(float*)((byte*)vectorPtr + 8);

            }
        }
        /// <summary>
        /// Speed is a float at offset 84, written as given.
        /// </summary>
        public unsafe float Speed
        {
            get
            {
                return *(float*)((byte*)this.m_kyEntity + 84);
            }
            set
            {
                *(float*)((byte*)this.m_kyEntity + 84) = value;
            }
        }
    }
}
