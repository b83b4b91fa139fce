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

        public KynapseEntity* GetUnmanagedEntity()
        {
            return this.m_kyEntity;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool GetInput()
        {
            return false;
        }

        public MVector Position
        {
            get
            {
                byte* entity = (byte*)this.m_kyEntity;
                return new MVector(*(float*)(entity + 48), *(float*)(entity + 52), *(float*)(entity + 56));
            }
            set
            {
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
