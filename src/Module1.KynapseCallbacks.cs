/*
 * Supplies the native-side callbacks for an AI middleware layer. These are thin forwarders to base
 * initialisation, fixed-result stubs, memory and C stdio wrappers, and raw-offset accessors for
 * vectors, vertices, edges, gaps, pointer arrays and entity-info tables. Native objects carry an
 * integer managed index, written by the *SetManagedIndex methods (and fvr, fwx) together with a
 * flag byte. The SSystem* methods read that index back and look it up in a static managed table to
 * dispatch Think, Update, GetInput or ApplyEntityAction, or to drop the entry. fvn writes the
 * callback entry points into a parameter block. KynapseCanGo consults the shared aiMesh before
 * falling back to the engine's own test.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using ScriptingSystem;
using Kynapse;
using Kaim;

#pragma warning disable 169

internal partial class Module1
{
        /// Return Type: bool
        ///a: KynapseBrainService*
        ///configData: Kaim::CData*
        internal unsafe static byte fql(KynapseBrainService* a, Kaim.CData* configData)
        {
            // Casts the brain service to its base service type and delegates; the byte result from
            // BaseServiceInitialize is passed back unchanged, and configData is not inspected
            // here.
            return BaseServiceInitialize(((Kaim.CBaseService*)(a)), configData);
        }

        /// Return Type: bool
        ///a: KynapseBrainService*
        ///paramData: Kaim::CData*
        internal unsafe static byte fqm(KynapseBrainService* a, Kaim.CData* paramData)
        {
            // The result is built as a byte because the native side uses a one-byte bool: 1 for
            // true, 0 for false.
            byte __ret;
            // Short-circuit order matters here. paramData is tested before DataGetName is called,
            // and the returned name pointer is tested before its first byte is read, so a null
            // block or a null name gives 0 without any dereference. The byte compared comes from
            // the second DataGetName call.
            if (((paramData != null) 
                        && (DataGetName(paramData) != null) 
                        && (*(DataGetName(paramData)) == 95)))
            {
                // Accepted only when the name's first byte equals 95; an empty name, whose first
                // byte is 0, falls to the else branch.
                __ret = 1;
            }
            else
            {
                // Covers every rejection case: null paramData, null name, or a different leading
                // byte.
                __ret = 0;
            }
            return __ret;
        }

        /// Return Type: void
        ///a: KynapseBrainService*
        internal unsafe static void fqn(KynapseBrainService* a)
        {
        }

        /// Return Type: void
        ///a: KynapseEntity*
        ///ManagedIndex: int
        internal unsafe static void KynapseEntitySetManagedIndex(KynapseEntity* a, int ManagedIndex)
        {
            *((sbyte*)(((byte*)(a)) + 112)) = 1;
            *((int*)(((byte*)(a)) + 108)) = ManagedIndex;
        }

        /// Return Type: bool
        ///a: KynapseEntity*
        ///configData: Kaim::CData*
        internal unsafe static byte KynapseEntityInitialize(KynapseEntity* a, Kaim.CData* configData)
        {
            // Casts to the base entity type and delegates. The managed index at offset 108 and its
            // flag at 112 are written only by KynapseEntitySetManagedIndex, so that call must
            // happen before SSystemEntityGetInput or fxp reads the index.
            return EntityInitialize(((Kaim.CEntity*)(a)), configData);
        }

        /// Return Type: void
        ///a: KynapseEntity*
        internal unsafe static void fqu(KynapseEntity* a)
        {
            // Re-initialisation is handed wholly to the base entity; nothing on the managed side
            // is reset here.
            EntityReInit(((Kaim.CEntity*)(a)));
        }

        /// Return Type: bool
        ///a: Kaim::CPathObject*
        ///b: Kaim::CEntity*
        internal unsafe static byte fqw(Kaim.CPathObject* a, Kaim.CEntity* b)
        {
            // Accepts every path object and entity pair unconditionally; neither pointer is read.
            return 1;
        }

        /// Return Type: unsigned int
        ///a: Kaim::CPathObject*
        internal unsafe static uint fqx(Kaim.CPathObject* a)
        {
            // Always reports zero, which matches fqy returning a null point-pair pointer.
            return 0u;
        }

        /// Return Type: Kaim::CPointPair*
        ///a: Kaim::CPathObject*
        internal unsafe static Kaim.CPointPair* fqy(Kaim.CPathObject* a)
        {
            // Returns a null pointer for every path object, consistent with the zero count from
            // fqx.
            return ((Kaim.CPointPair*)(0));
        }

        /// Return Type: void
        ///a: KynapsePathObject*
        ///ManagedIndex: int
        internal unsafe static void KynapsePathObjectSetManagedIndex(KynapsePathObject* a, int ManagedIndex)
        {
            *((sbyte*)(((byte*)(a)) + 136)) = 1;
            *((int*)(((byte*)(a)) + 132)) = ManagedIndex;
        }

        /// Return Type: bool
        ///a: KynapsePathObject*
        ///entity: Kaim::CEntity*
        internal unsafe static byte frj(KynapsePathObject* a, Kaim.CEntity* entity)
        {
            // Every entity is accepted. The index at offset 132 and the flag at 136, written by
            // KynapsePathObjectSetManagedIndex, are not consulted.
            return 1;
        }

        /// Return Type: bool
        ///a: KynapsePathObject*
        ///graph: Kaim::CSpatialGraph*
        ///edge: Kaim::CEdge*
        internal unsafe static byte KynapsePathObjectIsEdgeConcerned(KynapsePathObject* a, Kaim.CSpatialGraph* graph, Kaim.CEdge* edge)
        {
            // Whether an edge concerns this path object is decided entirely by the base
            // path-object logic, reached through a pointer cast.
            return PathObjectIsEdgeConcerned(((Kaim.CPathObject*)(a)), graph, edge);
        }

        /// Return Type: void
        ///a: Kaim::CWorldService*
        internal unsafe static void frn(Kaim.CWorldService* a)
        {
        }

        /// Return Type: void
        ///a: KynapseWorldService*
        ///ManagedIndex: int
        internal unsafe static void KynapseWorldServiceSetManagedIndex(KynapseWorldService* a, int ManagedIndex)
        {
            *((sbyte*)(((byte*)(a)) + 8)) = 1;
            *((int*)(((byte*)(a)) + 4)) = ManagedIndex;
        }

        /// Return Type: bool
        ///a: KynapseWorldService*
        ///configData: Kaim::CData*
        internal unsafe static byte frw(KynapseWorldService* a, Kaim.CData* configData)
        {
            // Same delegation as fql, applied to the world service: a base-type cast followed by
            // BaseServiceInitialize, with the result passed back as-is.
            return BaseServiceInitialize(((Kaim.CBaseService*)(a)), configData);
        }

        /// Return Type: bool
        ///a: KynapseWorldService*
        ///paramData: Kaim::CData*
        internal unsafe static byte frx(KynapseWorldService* a, Kaim.CData* paramData)
        {
            // One-byte bool result, 1 or 0, matching the native convention used throughout this
            // class.
            byte __ret;
            // Same three-step guard as fqm. Null data and null names are rejected before any byte
            // is read, and only a name whose first byte is 95 passes.
            if (((paramData != null) 
                        && (DataGetName(paramData) != null) 
                        && (*(DataGetName(paramData)) == 95)))
            {
                // Reached only when all three conditions hold.
                __ret = 1;
            }
            else
            {
                // Rejection path for a null block, a null name, or a different first byte.
                __ret = 0;
            }
            return __ret;
        }

        /// Return Type: void
        ///a: KynapseWorldService*
        internal unsafe static void fry(KynapseWorldService* a)
        {
        }

        /// Return Type: void*
        ///a: unsigned int
        internal unsafe static void* KynapseMalloc(uint a)
        {
            // Forwards straight to the C runtime allocator. As with malloc, the result is null
            // when the request cannot be met, and it is returned unchecked.
            return malloc(a);
        }

        /// Return Type: void*
        ///a: void*
        ///b: unsigned int
        internal unsafe static void* KynapseRealloc(void* a, uint b)
        {
            // Standard realloc rules apply. A null a behaves like malloc, and on failure null is
            // returned while the old block stays valid, so a caller should keep the old pointer
            // until the result is known.
            return realloc(a, b);
        }

        /// Return Type: void
        ///a: void*
        internal unsafe static void KynapseFree(void* a)
        {
            // Releases blocks obtained from KynapseMalloc or KynapseRealloc; passing null is a
            // no-op under the C standard.
            free(a);
        }

        /// Return Type: unsigned int
        internal static uint fsd()
        {
            // Returns the constant 8 whatever the state; no field is read.
            return 8u;
        }

        /// Return Type: void
        ///out: void*
        ///in: void*
        ///mode: Kaim::KyEndianness
        internal unsafe static void ConvertLong(void* @out, void* @in, KyEndianness mode)
        {
            // Big-endian mode copies the 4 bytes unchanged. Little-endian mode reverses them, and
            // any other mode value also copies unchanged. @out and @in may point to the same int,
            // because the source is read before the write.
            if ((mode == KyEndianness.KY_BIG_ENDIAN))
            {
                *((int*)(@out)) = *((int*)(@in));
            }
            else if ((mode == KyEndianness.KY_LITTLE_ENDIAN))
            {
                // The source is read into an unsigned temporary so that the right shifts bring in
                // zeros. Worked example for 0x11223344: (0x00220000 | 0x00001122) >> 8 gives
                // 0x00002211, and (0x33440000 | 0x00003300) << 8 gives 0x44330000. OR-ing the two
                // gives 0x44332211, the full byte reversal.
                uint tmp = ((uint)(*((int*)(@in))));
                *((int*)(@out)) = (((int)((((((tmp & 16711680)
                                        | (tmp >> 16))) >> 8))
                                        | ((((tmp << 16)
                                            | (tmp & 65280))) << 8))));
            }
            else
            {
                *((int*)(@out)) = *((int*)(@in));
            }
        }

        /// Return Type: bool
        ///a: Kaim::CDataReader*
        ///b: void*
        ///c: Kaim::CData*
        internal unsafe static byte fsg(Kaim.CDataReader* a, void* b, Kaim.CData* c)
        {
            // Reports failure for every reader, buffer and data block without reading anything.
            return 0;
        }

        /// Return Type: void*
        ///a: Kaim::CDataReader*
        ///data: void*
        internal unsafe static void* fsh(Kaim.CDataReader* a, void* data)
        {
            // Returns the input pointer unchanged, so data is used in place with no copy or
            // relocation.
            return data;
        }

        /// Return Type: void
        ///a: Kaim::CDataReader*
        ///b: void*
        internal unsafe static void fsi(Kaim.CDataReader* a, void* b)
        {
        }

        /// Return Type: void
        ///a: CBigFileDataReader*
        ///srcData: Kaim::CData*
        internal unsafe static void fsx(KynapseSkel.CBigFileDataReader* a, Kaim.CData* srcData)
        {
            *((int*)(((byte*)(a)) + 1036)) = 0;
            *((int*)(((byte*)(a)) + 1040)) = 0;
        }

        /// Return Type: unsigned int
        ///a: CBigFileDataReader*
        ///srcData: Kaim::CData*
        internal unsafe static uint fsy(KynapseSkel.CBigFileDataReader* a, Kaim.CData* srcData)
        {
            // Reads the int at offset 1040 as unsigned. fsx clears this int together with the one
            // at 1036, so a freshly reset reader reports 0 here.
            return ((uint)(*((int*)(((byte*)(a)) + 1040))));

        }

        /// Return Type: CBigFileDataReader::RawDataAcc*
        ///a: CBigFileDataReader*
        internal unsafe static KynapseSkel.CBigFileDataReader.RawDataAcc* fsz(KynapseSkel.CBigFileDataReader* a)
        {
            // Offset 1028 counts the slots already handed out. Slots are 8 bytes each and start at
            // offset 4, so 128 slots fill bytes 4 through 1027 and the counter sits directly after
            // them (4 + 128 × 8 = 1028).
            uint index = ((uint)(*((int*)(((byte*)(a)) + 1028))));
            // A full table returns null, and the counter is not advanced in that case.
            if ((index == 128))
            {
                // Null here means no slot is left; nothing in the reader is changed.
                return ((KynapseSkel.CBigFileDataReader.RawDataAcc*)(0));
            }
            // Slot addresses are computed as 32-bit integers from the reader's address plus 4.
            Int32 entriesBase = ((Int32)((((byte*)(a)) + 4)));
            // Slot address = entries base + index × 8. For example, index 3 lands at offset 4 + 24
            // = 28 from the start of the reader.
            KynapseSkel.CBigFileDataReader.RawDataAcc* result = ((KynapseSkel.CBigFileDataReader.RawDataAcc*)(((Int32)((entriesBase + (index * 8))))));
            *((int*)(((byte*)(a)) + 1028)) = ((int)((index + 1)));
            // Unlike BigFileDataReaderAddRawData, this leaves the slot's two ints as they were;
            // the caller fills them.
            return result;
        }

        /// Return Type: void*
        ///a: CBigFileDataReader*
        ///data: void*
        internal unsafe static void* BigFileDataReaderAddRawData(KynapseSkel.CBigFileDataReader* a, void* data)
        {
            // Holds the claimed slot; it is assigned only on the non-full branch, and the full
            // branch returns before it is used.
            KynapseSkel.CBigFileDataReader.RawDataAcc* result;
            // Uses the same counter at offset 1028 and the same 128-slot table as fsz.
            uint index = ((uint)(*((int*)(((byte*)(a)) + 1028))));
            // Capacity check against 128 slots, as in fsz.
            if ((index == 128))
            {
                // When all slots are taken, the data pointer is not recorded at all and null is
                // returned, so callers can tell the data was dropped.
                return ((void*)(0));
            }
            else
            {
                // Base of the 8-byte slot table, which begins 4 bytes into the reader.
                Int32 entriesBase = ((Int32)((((byte*)(a)) + 4)));
                // Same slot arithmetic as fsz: base + index × 8.
                result = ((KynapseSkel.CBigFileDataReader.RawDataAcc*)(((Int32)((entriesBase + (index * 8))))));
                *((int*)(((byte*)(a)) + 1028)) = ((int)((index + 1)));
            }
            *((int*)((result))) = 1;
            *((int*)(((byte*)(result)) + 4)) = ((Int32)(data));
            // Before this return, the slot's first int is set to 1 and its second int to the data
            // pointer. The slot itself, not data, is returned.
            return result;
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CVector*
        ///x_p: float
        ///y_p: float
        ///z_p: float
        internal unsafe static Kaim.CVector* eze(Kaim.CVector* a, float x_p, float y_p, float z_p)
        {
            *((float*)((((byte*)(a)))))
                    = x_p;
            *((float*)(((byte*)(a)) + 4)) = y_p;
            *((float*)(((byte*)(a)) + 8)) = z_p;
            // x, y and z are written at offsets 0, 4 and 8, and the same pointer is returned so
            // construction can be chained.
            return a;
        }

        /// Return Type: float&
        ///a: Kaim::CVector*
        ///i: int
        internal unsafe static float* ftb(Kaim.CVector* a, int i)
        {
            // Indices 0, 1 and 2 map to x, y and z. The returned pointer aliases the vector, so
            // writing through it changes the component in place.
            if ((i == 0))
            {
                return ((float*)(a));
            }
            if ((i == 1))
            {
                return ((float*)(((byte*)(a)) + 4));
            }
            if ((i == 2))
            {
                return ((float*)(((byte*)(a)) + 8));
            }
            // Any other index, including negatives and 3, falls back to x instead of failing.
            return ((float*)(a));
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CVector*
        ///v1: Kaim::CVector*
        ///v2: Kaim::CVector*
        internal unsafe static Kaim.CVector* ftc(Kaim.CVector* a, Kaim.CVector* v1, Kaim.CVector* v2)
        {
            *((float*)((((byte*)(a)))))
                = ((*((float*)((((byte*)(v1))))))
                    + (*((float*)((((byte*)(v2)))))))
                    ;
            *((float*)(((byte*)(a)) + 4))
                = ((*((float*)(((byte*)(v1)) + 4)))
                    + (*((float*)(((byte*)(v2)) + 4))))
                    ;
            *((float*)(((byte*)(a)) + 8))
                = ((*((float*)(((byte*)(v1)) + 8)))
                    + (*((float*)(((byte*)(v2)) + 8))))
                    ;
            // Component-wise sum into a; for example, (1,2,3) + (4,5,6) = (5,7,9). a may alias v1
            // or v2, because each output component depends only on the same component of the
            // inputs, which is read just before it is written.
            return a;
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CVector*
        ///v1: Kaim::CVector*
        ///v2: Kaim::CVector*
        internal unsafe static Kaim.CVector* ftd(Kaim.CVector* a, Kaim.CVector* v1, Kaim.CVector* v2)
        {
            *((float*)((((byte*)(a)))))
                = ((*((float*)((((byte*)(v1))))))
                    - (*((float*)((((byte*)(v2)))))))
                    ;
            *((float*)(((byte*)(a)) + 4))
                = ((*((float*)(((byte*)(v1)) + 4)))
                    - (*((float*)(((byte*)(v2)) + 4))))
                    ;
            *((float*)(((byte*)(a)) + 8))
                = ((*((float*)(((byte*)(v1)) + 8)))
                    - (*((float*)(((byte*)(v2)) + 8))))
                    ;
            // Component-wise difference v1 − v2; for example, (5,7,9) − (4,5,6) = (1,2,3).
            // Aliasing a with either input works for the same reason as in ftc.
            return a;
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CVector*
        ///s: float
        ///v: Kaim::CVector*
        internal unsafe static Kaim.CVector* fte(Kaim.CVector* a, float s, Kaim.CVector* v)
        {
            *((float*)((((byte*)(a)))))
                = ((*((float*)((((byte*)(v))))))
                    * s);
            *((float*)(((byte*)(a)) + 4))
                = ((*((float*)(((byte*)(v)) + 4)))
                    * s);
            *((float*)(((byte*)(a)) + 8))
                = ((*((float*)(((byte*)(v)) + 8)))
                    * s);
            // Each component of v is multiplied by s. For example, s = 2 turns (1,2,3) into
            // (2,4,6), s = 0 gives the zero vector and s = −1 negates.
            return a;
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CVector*
        ///v: Kaim::CVector*
        ///s: float
        internal unsafe static Kaim.CVector* ftf(Kaim.CVector* a, Kaim.CVector* v, float s)
        {
            *((float*)((((byte*)(a)))))
                = ((*((float*)((((byte*)(v))))))
                    / s);
            *((float*)(((byte*)(a)) + 4))
                = ((*((float*)(((byte*)(v)) + 4)))
                    / s);
            *((float*)(((byte*)(a)) + 8))
                = ((*((float*)(((byte*)(v)) + 8)))
                    / s);
            // Each component is divided by s under IEEE float rules, so s = 0 yields infinities or
            // NaN rather than an exception. Example: (2,4,6) / 2 = (1,2,3).
            return a;
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CVector*
        ///v1: Kaim::CVector*
        ///v2: Kaim::CVector*
        internal unsafe static Kaim.CVector* ftg(Kaim.CVector* a, Kaim.CVector* v1, Kaim.CVector* v2)
        {
            *((float*)((((byte*)(a)))))
                = ((((*((float*)(((byte*)(v1)) + 4))))
                            * (*((float*)(((byte*)(v2)) + 8)))) 
                - (((*((float*)(((byte*)(v1)) + 8))))
                            * (*((float*)(((byte*)(v2)) + 4)))));
            *((float*)(((byte*)(a)) + 4))
                = ((((*((float*)(((byte*)(v1)) + 8))))
                            * (*((float*)((((byte*)(v2))))))) 
                - (((*((float*)((((byte*)(v1))))))
                            * (*((float*)(((byte*)(v2)) + 8))))));
            *((float*)(((byte*)(a)) + 8))
                = ((((*((float*)(((byte*)(v2)) + 4))))
                            * (*((float*)((((byte*)(v1))))))) 
                - (((*((float*)((((byte*)(v2))))))
                            * (*((float*)(((byte*)(v1)) + 4))))));
            // Cross product v1 × v2; for example, (1,0,0) × (0,1,0) = (0,0,1). a must not alias v1
            // or v2: a.x is written before a.y and a.z read v1.x and v2.x, so aliasing would feed
            // the new value into the later components.
            return a;
        }

        /// Return Type: float
        ///v: Kaim::CVector*
        internal unsafe static float fth(Kaim.CVector* v)
        {
            // Components are widened to double so that the squares are formed in double precision.
            double x;
            double y = ((double)(*((float*)(((byte*)(v)) + 4))));
            x = ((double)(*((float*)((((byte*)(v))))))
                    );
            double z = ((double)(*((float*)(((byte*)(v)) + 8))));
            // The double sum is narrowed to float before the square root, and the root is narrowed
            // again. Example: (3,4,0) gives 9 + 16 + 0 = 25 and a length of 5.
            return ((float)(Math.Sqrt(((float)((((x * x) 
                                                + (y * y))) 
                                            + (z * z)))))
                );
        }

        /// Return Type: float
        ///v: Kaim::CVector*
        internal unsafe static float fti(Kaim.CVector* v)
        {
            // Squared length, computed the same way as fth but without the root, which is cheaper
            // for comparing distances.
            double x;
            double y = ((double)(*((float*)(((byte*)(v)) + 4))));
            x = ((double)(*((float*)((((byte*)(v))))))
                    );
            double z = ((double)(*((float*)(((byte*)(v)) + 8))));
            // The double sum is narrowed to float only once, at the end; (3,4,0) returns 25.
            return ((float)((((x * x) 
                                        + (y * y))) 
                                    + (z * z)));
        }

        /// Return Type: void
        ///a: Kaim::CPointWrapper*
        ///position: Kaim::CVector*
        internal unsafe static void ftk(Kaim.CPointWrapper* a, Kaim.CVector* position)
        {
            *((float*)(((byte*)(a)) + 4))
                = *((float*)((((byte*)(position)))))
                    ;
            *((float*)(((byte*)(a)) + 4 + 4))
                = *((float*)(((byte*)(position)) + 4));
            *((float*)(((byte*)(a)) + 4 + 8))
                = *((float*)(((byte*)(position)) + 8))
                ;
            *((sbyte*)(((byte*)(a)) + 88))
                = 0;
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CPointWrapper*
        internal unsafe static Kaim.CVector* ftl(Kaim.CPointWrapper* a)
        {
            // A point wrapper's position lives at offset 4, and the returned pointer aliases that
            // storage. ftk copies x, y and z there and clears the byte at offset 88, which fvw
            // also clears. KynapseCanGo reads positions from the same offset.
            return (Kaim.CVector*)(((byte*)(a)) + 4);
        }

        /// Return Type: void
        ///world: World*
        internal unsafe static void SetCollisionWorld(World* world)
        {
            // Overwrites the shared collisionWorld static; the previous value is simply replaced
            // and nothing is released.
            collisionWorld = world;
        }

        /// Return Type: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>&
        ///a: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>*
        internal unsafe static std.FloatList* ftt(std.FloatList* a)
        {
            *((int*)(((byte*)(a)) + 4)) = FloatListBuyNode(a);
            *((int*)(((byte*)(a)) + 8)) = 0;
            // Before returning, the node from FloatListBuyNode has been stored at offset 4 and the
            // int at offset 8 has been zeroed. Pair this with ftu, which hands the same list to
            // FloatListTidy.
            return a;
        }

        /// Return Type: void
        ///a: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>*
        internal unsafe static void ftu(std.FloatList* a)
        {
            // Teardown is delegated wholly to FloatListTidy.
            FloatListTidy(a);
        }

        /// Return Type: kysystem::stl::allocator<int>&
        ///a: kysystem::stl::allocator<int>*
        internal unsafe static std.FloatAllocator* ftw(std.FloatAllocator* a)
        {
            // The allocator holds no state, so construction just returns the same pointer.
            return a;
        }

        /// Return Type: kysystem::stl::allocator<int>&
        ///a: kysystem::stl::allocator<int>*
        ///b: kysystem::stl::allocator<int>*
        internal unsafe static std.FloatAllocator* ftw(std.FloatAllocator* a, std.FloatAllocator* b)
        {
            // Copy construction from b likewise needs no state, so b is ignored and a is returned.
            return a;
        }

        /// Return Type: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>&
        ///a: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>*
        ///_Al: kysystem::stl::allocator<int>*
        internal unsafe static std.afg* fua(std.afg* a, std.FloatAllocator* _Al)
        {
            // Rebinding from the float allocator carries no state; _Al is ignored.
            return a;
        }

        /// Return Type: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>&
        ///a: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>*
        ///_Al: kysystem::stl::allocator<int>*
        internal unsafe static std.afh* fud(std.afh* a, std.FloatAllocator* _Al)
        {
            // Same stateless rebinding as fua, for a different element allocator type.
            return a;
        }

        /// Return Type: void
        ///a: allocator<kysystem::stl::__node>*
        ///_Ptr: kysystem::stl::__node*
        ///__unnamed001: unsigned int
        internal unsafe static void fue(std.FloatListNodeAllocator* a, std.FloatListNod._Node* _Ptr, uint __unnamed001)
        {
            // The count argument is ignored, and the node is always released with a single delete.
            delete(_Ptr);
        }

        /// Return Type: void
        ///a: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>*
        ///_Ptr: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>**
        ///_Val: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>**
        internal unsafe static void fug(std.FloatListNodePointerAllocator* a, std.FloatListNod._Node** _Ptr, std.FloatListNod._Node** _Val)
        {
            // A null destination makes this a no-op and _Val is never read. Otherwise the 4-byte
            // pointer value in _Val is copied into _Ptr.
            if ((_Ptr != null))
            {
                *((int*)(_Ptr))
                = *((int*)(_Val));
            }
        }

        /// Return Type: void
        ///a: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>*
        ///_Ptr: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>**
        internal unsafe static void fuh(std.FloatListNodePointerAllocator* a, std.FloatListNod._Node** _Ptr)
        {
        }

        /// Return Type: kysystem::stl::__node*
        ///a: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>::_Rep*
        internal unsafe static std.FloatListNod._Node* fui(std.FloatList.const_iterator* a)
        {
            // The iterator keeps its node pointer at offset 4; it is returned without any check.
            return *((std.FloatListNod._Node**)(((byte*)(a)) + 4));
        }

        /// Return Type: void
        ///a: kysystem::stl::allocator<int>*
        ///_Ptr: float*
        ///_Val: float*
        internal unsafe static void fuj(std.FloatAllocator* a, float* _Ptr, float* _Val)
        {
            // One float is copied when the destination is non-null; a null _Ptr skips the copy and
            // never reads _Val.
            if ((_Ptr != null))
            {
                *_Ptr
                        = *_Val;
            }
        }

        /// Return Type: unsigned int
        ///a: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>*
        internal unsafe static uint fuk(std.FloatList* a)
        {
            // A fixed maximum size, the same constant fun returns, independent of the list's
            // contents.
            return 1073741823;
        }

        /// Return Type: allocator<kysystem::stl::__node>&
        ///a: allocator<kysystem::stl::__node>*
        ///_Al: kysystem::stl::allocator<int>*
        internal unsafe static std.FloatListNod* ful(std.FloatListNod* a, std.FloatAllocator* _Al)
        {
            // Stateless rebinding again: _Al is ignored and a is returned.
            return a;
        }

        /// Return Type: void
        ///a: allocator<kysystem::stl::__node>*
        ///_Ptr: kysystem::stl::__node*
        internal unsafe static void fum(std.FloatListNodeAllocator* a, std.FloatListNod._Node* _Ptr)
        {
        }

        /// Return Type: unsigned int
        ///a: kysystem::stl::allocator<int>*
        internal unsafe static uint fun(std.FloatAllocator* a)
        {
            // Same fixed maximum as fuk, for the float allocator.
            return 1073741823;
        }

        /// Return Type: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>&
        ///a: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>*
        ///b: kysystem::stl::allocator<int>*
        internal unsafe static std.FloatListNodePointerAllocator* fuo(std.FloatListNodePointerAllocator* a, std.FloatAllocator* b)
        {
            // Stateless rebinding: b is ignored.
            return a;
        }

        /// Return Type: void
        ///_Ptr: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>**
        ///_Val: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>**
        internal unsafe static void fuq(std.FloatListNod._Node** _Ptr, std.FloatListNod._Node** _Val)
        {
            // Same null-guarded pointer copy as fug, without the allocator argument.
            if ((_Ptr != null))
            {
                *((int*)(_Ptr))
                = *((int*)(_Val));
            }
        }

        /// Return Type: void
        ///_Ptr: kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>**
        internal unsafe static void fur(std.FloatListNod._Node** _Ptr)
        {
        }

        /// Return Type: void
        ///_Ptr: float*
        ///_Val: float*
        internal unsafe static void fus(float* _Ptr, float* _Val)
        {
            // Same null-guarded float copy as fuj, without the allocator argument.
            if ((_Ptr != null))
            {
                *_Ptr
                        = *_Val;
            }
        }

        /// Return Type: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>&
        ///a: allocator<kysystem::stl::basic_string<char, kysystem::stl::char_traits<char>, LowLevelAllocator>>*
        ///b: kysystem::stl::allocator<int>*
        internal unsafe static std.FloatListNodeAllocator* fut(std.FloatListNodeAllocator* a, std.FloatAllocator* b)
        {
            // Stateless rebinding: b is ignored.
            return a;
        }

        /// Return Type: void
        ///_Ptr: kysystem::stl::__node*
        internal unsafe static void fuu(std.FloatListNod._Node* _Ptr)
        {
        }

        /// Return Type: Kaim::CWorld*
        internal unsafe static Kaim.CWorld* KynapseGetWorld()
        {
            // Returns the shared aiWorld static as stored; nothing is created or checked here.
            return aiWorld;
        }

        /// Return Type: bool
        internal unsafe static byte KynapseResetAiMesh()
        {
            // This only drops the reference and always reports success. The mesh's local maps are
            // not removed, and afterwards KynapseClearAiMesh does nothing, so call
            // KynapseClearAiMesh first if the maps should be released.
            aiMesh = null;
            return 1;
        }

        /// Return Type: void
        internal unsafe static void KynapseClearAiMesh()
        {
            // Without a mesh there is nothing to clear, so the call becomes a no-op.
            if ((aiMesh != null))
            {
                // Passes 0, 0 to AiMeshRemoveLocalMaps. The aiMesh reference itself stays set, so
                // KynapseCanGo keeps using the mesh.
                AiMeshRemoveLocalMaps(aiMesh, 0, 0);
            }
        }

        /// Return Type: bool
        ///begin: Kaim::CPointWrapper*
        ///end: Kaim::CPointWrapper*
        ///collisionMask: unsigned int
        ///width: float
        ///entity: Kaim::CEntity*
        internal unsafe static byte KynapseCanGo(Kaim.CPointWrapper* begin, Kaim.CPointWrapper* end, uint collisionMask, float width, Kaim.CEntity* entity)
        {
            // Mask 1 bypasses the AI mesh entirely and goes straight to the engine test, with the
            // mask fixed at 1.
            if ((collisionMask == 1u))
            {
                return EngineCanGo(begin, end, 1u, width, entity);
            }
            // With no mesh there is no local map to consult, so the engine decides with the
            // caller's mask.
            if ((aiMesh == null))
            {
                return EngineCanGo(begin, end, collisionMask, width, entity);
            }
            Kaim.CAiMesh.CLocalMap* dest;
                    // The begin wrapper's position at offset 4 (see ftl) selects which local map
                    // to test in.
                    Kaim.CVector* beginPosition = ((Kaim.CVector*)(((byte*)(begin)) + 4));
            dest = AiMeshGetLocalMap(aiMesh, beginPosition);
            // No local map at the begin point skips the local test and falls through to the
            // engine.
            if ((dest != null))
            {
                // A result of 0 from the local test over the begin-to-end segment, with half the
                // width (width 2 is tested as 1), answers 1 immediately. A collision falls through
                // to the engine, so the mesh can only grant passage early and never refuses it on
                // its own.
                if ((AiMeshCollideInLocalMap(aiMesh, dest, beginPosition, ((Kaim.CVector*)(((byte*)(end)) + 4)), width * 0.5f) == 0))
                {
                    return 1;
                }
            }
            // Final fallback for every case the local map did not settle.
            return EngineCanGo(begin, end, collisionMask, width, entity);
        }

        /// <summary>
        /// Thin wrapper over fopen. The file is returned as an untyped pointer, null when it cannot
        /// be opened, and every later Kynapse file call casts it back to _iobuf*.
        /// </summary>
        internal unsafe static void* KynapseFileOpen(sbyte* fileName, sbyte* mode)
        {
            return fopen(fileName, mode);
        }

        /// <summary>
        /// fclose returns 0 on success and EOF on failure; the handle must not be used afterwards.
        /// </summary>
        internal unsafe static int KynapseFileClose(void* @file)
        {
            return fclose(((_iobuf*)(@file)));
        }

        internal unsafe static int KynapseFileEof(void* @file)
        {
            // Nonzero once a read has hit end of file; it does not look ahead, so it stays 0 until
            // a read actually fails at the end.
            return feof(((_iobuf*)(@file)));
        }

        internal unsafe static sbyte* KynapseFileReadLine(sbyte* @string, int n, void* @file)
        {
            // fgets reads at most n − 1 characters, keeps a newline if one is reached, and always
            // terminates the buffer. It returns null when end of file is hit before anything is
            // read.
            return fgets(@string, n, ((_iobuf*)(@file)));
        }

        internal unsafe static uint KynapseFileWrite(void* buffer, uint size, uint count, void* @file)
        {
            // Returns the number of whole elements written, which is less than count on error.
            return fwrite(buffer, size, count, ((_iobuf*)(@file)));
        }

        internal unsafe static uint KynapseFileRead(void* buffer, uint size, uint count, void* @file)
        {
            // Returns the number of whole elements read, which is less than count at end of file
            // or on error; use KynapseFileEof to tell the two apart.
            return fread(buffer, size, count, ((_iobuf*)(@file)));
        }

        internal unsafe static int KynapseFileSeek(void* @file, int offset, int origin)
        {
            // origin takes the C values for start, current position or end; the call returns 0 on
            // success and nonzero on failure.
            return fseek(((_iobuf*)(@file)), offset, origin);
        }

        internal unsafe static int KynapseFileTell(void* @file)
        {
            // Current byte offset, or −1 on failure.
            return ftell(((_iobuf*)(@file)));
        }

        /// <summary>
        /// Fills a parameter block with callback entry points and constants at fixed offsets, each
        /// written as a 4-byte int, so function pointers are stored as 32-bit values. Offsets 20,
        /// 24 and 52 through 76 are set to 0, leaving those callbacks unset. Each write targets its
        /// own offset, so the order of the assignments does not matter.
        /// </summary>
        internal unsafe static void fvn(Kynapse.CParamBlock* paramBlock)
        {
            *((int*)(((byte*)(paramBlock)) + 4)) = 2000;
            *((int*)(((byte*)(paramBlock)) + 36)) = ((int)(freeEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 40)) = ((int)(cpf));
            *((int*)(((byte*)(paramBlock)) + 8)) = ((int)(getWorldEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 12)) = ((int)(resetAiMeshEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 16)) = ((int)(clearAiMeshEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 28)) = ((int)(canGoEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 32)) = 10;
            *((int*)(((byte*)(paramBlock)) + 92)) = ((int)(fileOpenEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 96)) = ((int)(fileCloseEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 100)) = ((int)(fileEofEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 88)) = ((int)(fileReadLineEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 108)) = ((int)(fileWriteEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 112)) = fileReadEntryPoint;
            *((int*)(((byte*)(paramBlock)) + 104)) = ((int)(fileSeekEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 116)) = ((int)(fileTellEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 44)) = ((int)(cps));
            *((int*)(((byte*)(paramBlock)) + 48)) = ((int)(setPositionInGameEngineEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 80)) = ((int)(setDirectionInGameEngineEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 84)) = ((int)(isReachableEntryPoint));
            *((int*)(((byte*)(paramBlock)) + 64)) = 0;
            *((int*)(((byte*)(paramBlock)) + 52)) = 0;
            *((int*)(((byte*)(paramBlock)) + 56)) = 0;
            *((int*)(((byte*)(paramBlock)) + 60)) = 0;
            *((int*)(((byte*)(paramBlock)) + 76)) = 0;
            *((int*)(((byte*)(paramBlock)) + 68)) = 0;
            *((int*)(((byte*)(paramBlock)) + 72)) = 0;
            *((int*)(((byte*)(paramBlock)) + 20)) = 0;
            *((int*)(((byte*)(paramBlock)) + 24)) = 0;
            *((int*)(((byte*)(paramBlock)) + 120)) = mallocEntryPoint;
            *((int*)(((byte*)(paramBlock)) + 124)) = ((int)(reallocEntryPoint));
        }

        /// <summary>
        /// Empty callback; it does nothing.
        /// </summary>
        internal unsafe static void fvo()
        {
        }

        /// <summary>
        /// Registered by fvn at offset 48 and does nothing, so no entity position is pushed back
        /// into the game engine.
        /// </summary>
        internal unsafe static void KAIM_SetPositionInGameEngine(Kaim.CEntity* bot)
        {
        }

        /// <summary>
        /// Registered by fvn at offset 80; like the position callback, it does nothing.
        /// </summary>
        internal unsafe static void KAIM_SetDirectionInGameEngine(Kaim.CEntity* bot)
        {
        }

        /// <summary>
        /// Every destination is reported reachable without being read; fvn registers this at offset
        /// 84.
        /// </summary>
        internal unsafe static byte KAIM_IsReachable(Kaim.CVector* destination)
        {
            return 1;
        }

        /// Return Type: void
        ///a: KynapseAction*
        ///ManagedIndex: int
        internal unsafe static void fvr(KynapseAction* a, int ManagedIndex)
        {
            *((int*)(((byte*)(a)) + 12)) = ManagedIndex;
            *((sbyte*)(((byte*)(a)) + 16)) = 1;
        }

        /// Return Type: int
        ///a: KynapseAction*
        internal unsafe static int fvs(KynapseAction* a)
        {
            // Reads the action's managed index at offset 12, the same int that fvr writes along
            // with the flag byte at offset 16.
            return *((int*)(((byte*)(a)) + 12));
        }

        /// <summary>
        /// Bridges a native action to its managed wrapper. The entity's actor pointer selects the
        /// managed actor, the action's index selects the managed action, and the action is then
        /// applied to that actor.
        /// </summary>
        internal unsafe static void SSystemActionApplyEntityAction(KynapseAction* action, Kaim.CEntity* entity)
        {
            //GetActor
            Actor* actor = ((Actor*)((*((int*)(((byte*)(entity)) + 32)))));

            // The actor pointer is stored as a 32-bit int at entity offset 32; ActorGetKey turns
            // it into the key of the static s_actors table.
            MActor mActor;
            mActor = (MActor)(MActor.s_actors[ActorGetKey(actor)]);

            // GetAction
            int index = *((int*)(((byte*)(action)) + 12));

            MKynapseAction mKynAction;
            // The index at offset 12, written by fvr, keys the static s_actions table.
            mKynAction = (MKynapseAction)(MKynapseAction.s_actions[index]);

            // The managed action receives the managed actor, not the native entity.
            mKynAction.ApplyEntityAction(mActor);
        }

        /// <summary>
        /// Drops the managed action from the static table; the native action object itself is not
        /// freed here.
        /// </summary>
        internal unsafe static void SSystemActionRemove(KynapseAction* action)
        {
            // GetAction
            int index = *((int*)(((byte*)(action)) + 12));

            // After this, SSystemActionApplyEntityAction must not be called with the same action,
            // because its index no longer keys an entry.
            MKynapseAction.s_actions.Remove(index);
        }

        /// Return Type: int
        ///a: KynapseAgent*
        internal unsafe static int fvt(KynapseAgent* a)
        {
            // The agent's managed index lives at offset 12; every SSystemAgent* method reads the
            // same int.
            return *((int*)(((byte*)(a)) + 12));
        }

        /// Return Type: bool
        ///agent: KynapseAgent*
        internal unsafe static byte SSystemAgentGetInput(KynapseAgent* agent)
        {
            // GetAgent
            int index = *((int*)(((byte*)(agent)) + 12));

            // Reads the index from offset 12 to select the managed agent in the static s_agents
            // table.
            MKynapseAgent mKynAgent;
            mKynAgent = (MKynapseAgent)(MKynapseAgent.s_agents[index]);

            // The managed bool is converted to the native one-byte bool: true becomes 1 and false
            // becomes 0.
            return (byte)(mKynAgent.GetInput() == true ? 1 : 0);
        }

        internal unsafe static byte SSystemAgentThink(KynapseAgent* agent)
        {
            // GetAgent
            int index = *((int*)(((byte*)(agent)) + 12));

            // Same lookup by the index at offset 12.
            MKynapseAgent mKynAgent;
            mKynAgent = (MKynapseAgent)(MKynapseAgent.s_agents[index]);

            // The bool from Think is converted to 1 or 0 for the native side.
            return (byte)(mKynAgent.Think() == true ? 1 : 0);
        }

        internal unsafe static void SSystemAgentUpdate(KynapseAgent* agent)
        {
            // GetAgent
            int index = *((int*)(((byte*)(agent)) + 12));

            // Same lookup by the index at offset 12.
            MKynapseAgent mKynAgent;
            mKynAgent = (MKynapseAgent)(MKynapseAgent.s_agents[index]);

            // Update returns nothing, so nothing is passed back to the native caller.
            mKynAgent.Update();
        }

        internal unsafe static void SSystemAgentRemove(KynapseAgent* service)
        {
            // GetAgent
            int index = *((int*)(((byte*)(service)) + 12));

            // Removes the managed agent keyed by the index at offset 12; later SSystemAgent* calls
            // for this agent will not find it.
            MKynapseAgent.s_agents.Remove(index);
        }

        /// Return Type: cl_uint
        internal unsafe static uint fvu()
        {
            // Returns the shared dvp static unchanged.
            return dvp;
        }

        /// Return Type: cl_uint
        internal unsafe static uint fvv()
        {
            // Always returns 0.
            return 0u;
        }

        /// Return Type: void
        ///a: Kaim::CPointWrapper*
        internal unsafe static void fvw(Kaim.CPointWrapper* a)
        {
            *((sbyte*)(((byte*)(a)) + 88)) = 0;
        }


        /// Return Type: Kaim::CVertex*
        ///a: Kaim::CVertex*
        internal unsafe static Kaim.CVertex* VertexConstruct(Kaim.CVertex* a)
        {
            *((int*)((((byte*)(a))))) = -1;
            *((float*)(((byte*)(a)) + 4)) = 0f;
            *((float*)(((byte*)(a)) + 4 + 4)) = 0f;
            *((float*)(((byte*)(a)) + 4 + 8)) = 0f;
            *((int*)(((byte*)(a)) + 16)) = 0;
            // A fresh vertex has id −1 at offset 0, position (0,0,0) at offset 4 and a null graph
            // at offset 16. Read through gam, the −1 shows up as 4294967295, and VertexGetGraph
            // returns null until a graph is set.
            return a;
        }


        /// Return Type: Kaim::CEdge*
        ///a: Kaim::CEdge*
        internal unsafe static Kaim.CEdge* EdgeConstruct(Kaim.CEdge* a)
        {
            *((int*)((((byte*)(a))))) = -1;
            *((int*)(((byte*)(a)) + 4)) = 0;
            // A fresh edge has id −1 at offset 0 and a null graph at offset 4, so gax returns
            // 4294967295 and gay returns null.
            return a;
        }


        /// Return Type: bool
        ///a: Kaim::CVolume*
        ///b: Kaim::CVector*
        internal unsafe static byte fwf(Kaim.CVolume* a, Kaim.CVector* b)
        {
            // Every point is reported inside every volume; neither pointer is read.
            return 1;
        }

        /// Return Type: float
        ///a: Kaim::CGap*
        internal unsafe static float fwr(Kaim.CGap* a)
        {
            // Float stored at gap offset 4; fws and fwt read the neighbouring floats at 8 and 12.
            return *((float*)(((byte*)(a)) + 4));
        }

        /// Return Type: float
        ///a: Kaim::CGap*
        internal unsafe static float fws(Kaim.CGap* a)
        {
            // Float at gap offset 8.
            return *((float*)(((byte*)(a)) + 8));
        }

        /// Return Type: float
        ///a: Kaim::CGap*
        internal unsafe static float fwt(Kaim.CGap* a)
        {
            // Float at gap offset 12.
            return *((float*)(((byte*)(a)) + 12));
        }

        /// Return Type: bool
        ///a: Kaim::CGap*
        internal unsafe static byte fwu(Kaim.CGap* a)
        {
            // The byte at gap offset 20 is returned raw as the native bool, so any nonzero value
            // counts as true.
            return *(((byte*)(a)) + 20);
        }

        /// Return Type: bool
        ///a: KynapseAI*
        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool KynapseAIGetShowDebugInfo(KynapseAI* a)
        {
            // Any nonzero byte at offset 4 reads as true; the setter below writes a one-byte bool
            // to the same place.
            return *(((byte*)(a)) + 4) != 0;
        }
        /// Return Type: void
        ///a: KynapseAI*
        ///value: bool
        internal unsafe static void KynapseAISetShowDebugInfo(KynapseAI* a, [MarshalAs(UnmanagedType.U1)] bool value)
        {
            *((bool*)(((byte*)(a)) + 4)) = value;
        }
        /// Return Type: void
        ///a: KynapseBrain*
        ///ManagedIndex: int
        internal unsafe static void fwx(KynapseBrain* a, int ManagedIndex)
        {
            *((int*)(((byte*)(a)) + 28)) = ManagedIndex;
            *((sbyte*)(((byte*)(a)) + 32)) = 1;
        }

        /// Return Type: int
        ///a: KynapseBrain*
        internal unsafe static int fwy(KynapseBrain* a)
        {
            // Reads the brain's managed index at offset 28, which fwx writes together with the
            // flag byte at offset 32.
            return *((int*)(((byte*)(a)) + 28));
        }


        /// <summary>
        /// Looks up the managed brain by its stored index and runs its Think, returning 1 or 0 to
        /// the native side.
        /// </summary>
        internal unsafe static byte SSystemBrainThink(KynapseBrain* brain)
        {
            int index;

            // GetBrain
            index = *((int*)(((byte*)(brain)) + 28));

            MKynapseBrain mKynBrain;
            // The index from offset 28 keys the static s_brains table.
            mKynBrain = (MKynapseBrain)(MKynapseBrain.s_brains[index]);

            // The managed bool is converted to the native byte, 1 or 0.
            return (byte)(mKynBrain.Think() == true ? 1 : 0);
        }

        internal unsafe static void SSystemBrainRemove(KynapseBrain* brain)
        {
            // GetBrain
            int index = *((int*)(((byte*)(brain)) + 28));
            // Removes the managed brain keyed by offset 28; SSystemBrainThink must not be called
            // for this brain afterwards.
            MKynapseBrain.s_brains.Remove(index);
        }

        /// Return Type: int
        ///a: KynapseBrainService*
        internal unsafe static int fwz(KynapseBrainService* a)
        {
            // The brain service's managed index sits at offset 8, the int the SSystemBrainService*
            // methods also read.
            return *((int*)(((byte*)(a)) + 8));
        }

        internal unsafe static void SSystemBrainServiceUpdate(KynapseBrainService* service)
        {
            // GetService
            int index = *((int*)(((byte*)(service)) + 8));
            MKynapseBrainService mKynBrainService;
            // The index at offset 8 keys the static s_services table.
            mKynBrainService = (MKynapseBrainService)(MKynapseBrainService.s_services[index]);

            // Update returns nothing, so the native caller gets no status.
            mKynBrainService.Update();
        }

        internal unsafe static void SSystemBrainServiceRemove(KynapseBrainService* service)
        {
            // GetService
            int index = *((int*)(((byte*)(service)) + 8));
            // Removes the managed service; later updates for this service will not find an entry.
            MKynapseBrainService.s_services.Remove(index);
        }

        /// Return Type: void
        ///a: Kaim::CConstraint*
        ///graph: Kaim::CSpatialGraph*
        internal unsafe static void fxg(Kaim.CConstraint* a, Kaim.CSpatialGraph* graph)
        {
            *((int*)(((byte*)(a)) + 4)) = ((int)(graph));
        }

        /// Return Type: Kaim::CSpatialGraph*
        ///a: Kaim::CConstraint*
        internal unsafe static Kaim.CSpatialGraph* fxh(Kaim.CConstraint* a)
        {
            // Reads back the graph pointer that fxg stores at offset 4 as a 32-bit int.
            return (Kaim.CSpatialGraph*)(*((int*)(((byte*)(a)) + 4)));
        }

        /// Return Type: void
        ///a: Kaim::CConstraintPointToFleePath*
        internal unsafe static void fxo(Kaim.CConstraintPointToFleePath* a)
        {
            *((int*)(((byte*)(a)) + 332)) = 0;
        }

        /// Return Type: int
        ///a: KynapseEntity*
        internal unsafe static int fxp(KynapseEntity* a)
        {
            // The entity's managed index sits at offset 108, written by
            // KynapseEntitySetManagedIndex.
            return *((int*)(((byte*)(a)) + 108));
        }

        /// Return Type: bool
        ///entity: KynapseEntity*
        internal unsafe static byte SSystemEntityGetInput(KynapseEntity* entity)
        {
            // GetEntity
            int index = *((int*)(((byte*)(entity)) + 108));

            MKynapseEntity mKynEntity;
            // The index from offset 108 keys the static s_entities table.
            mKynEntity = (MKynapseEntity)(MKynapseEntity.s_entities[index]);

            // The managed bool is converted to the native byte, 1 or 0.
            return (byte)(mKynEntity.GetInput() == true ? 1 : 0);
        }

        internal unsafe static void SSystemEntityRemove(KynapseEntity* entity)
        {
            // GetEntity
            int index = *((int*)(((byte*)(entity)) + 108));

            // Removes the managed entity keyed by offset 108; SSystemEntityGetInput must not be
            // used for this entity afterwards.
            MKynapseEntity.s_entities.Remove(index);
        }

        /// Return Type: BoolTable::CBoolReference*
        ///a: BoolTable::CBoolReference*
        ///byte: kyByte*
        ///offset: kyByte
        internal unsafe static Kaim.BoolTable.CBoolReference* BoolReferenceConstruct(Kaim.BoolTable.CBoolReference* a, byte* @byte, byte offset)
        {
            *((int*)((((byte*)(a)))))
                = ((int)(@byte));
            *(((byte*)(a)) + 4)
                = offset;
            // A bit reference is a byte pointer at offset 0 plus a bit offset within that byte at
            // offset 4.
            return a;
        }

        /// Return Type: BoolTable::CBoolReference
        ///a: BoolTable*
        ///b: BoolTable::CBoolReference*
        ///i: cl_uint
        internal unsafe static Kaim.BoolTable.CBoolReference* fxq(Kaim.BoolTable* a, Kaim.BoolTable.CBoolReference* b, uint i)
        {
            *((int*)(((byte*)(b)))) = (((Int32)((i >> 3)))
                            + (*((int*)(((byte*)(a)) + 4))));
            *((sbyte*)(((byte*)(b)) + 4))
                        = ((sbyte)((((byte)((i & 7))))));
            // Bit i lives in byte i >> 3 past the table's data pointer at offset 4, at bit i & 7.
            // For example, i = 13 gives byte 1 and bit 5, and i = 0 through 7 all share the first
            // byte.
            return b;
        }

        /// Return Type: Kaim::CEntityProfile*
        ///a: Kaim::CEntity*
        internal unsafe static Kaim.CEntityProfile* fxr(Kaim.CEntity* a)
        {
            // The entity's profile pointer is at offset 96. fyz and fzd compare the same int
            // against the one stored in their own object.
            return *((Kaim.CEntityProfile**)(((byte*)(a)) + 96));
        }

        /// Return Type: float
        internal static float fxt()
        {
            // Returns the shared dwi static; fxv returns the same value.
            return dwi;
        }

        /// Return Type: bool
        ///a: Kaim::CTimeManager*
        internal unsafe static byte fxu(Kaim.CTimeManager* a)
        {
            // The byte at offset 80 is returned raw as the native bool.
            return *(((byte*)(a)) + 80);
        }

        /// Return Type: float
        internal static float fxv()
        {
            // Identical to fxt: both return dwi.
            return dwi;
        }

        /// Return Type: cl_uint
        ///a: Kaim::CEntityInfoManager*
        internal unsafe static uint fxw(Kaim.CEntityInfoManager* a)
        {
            // The int at offset 168 is reinterpreted as unsigned.
            return ((uint)(*((int*)(((byte*)(a)) + 168))));
        }

        /// Return Type: CEntityPointerList*
        ///a: Kaim::CEntityProfile*
        internal unsafe static Kaim.CEntityPointerList* fxx(Kaim.CEntityProfile* a)
        {
            // The profile's entity list pointer is stored at offset 8.
            return *((Kaim.CEntityPointerList**)(((byte*)(a)) + 8));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CEntityProfile*
        internal unsafe static uint fxy(Kaim.CEntityProfile* a)
        {
            // The int at profile offset 32 is reinterpreted as unsigned.
            return ((uint)(*((int*)(((byte*)(a)) + 32))));
        }

        /// Return Type: Kaim::CEntityProfile*
        ///a: Kaim::CEntityInfo*
        internal unsafe static Kaim.CEntityProfile* fxz(Kaim.CEntityInfo* a)
        {
            // The info object's profile pointer is stored at offset 8.
            return *((Kaim.CEntityProfile**)(((byte*)(a)) + 8));
        }

        /// Return Type: void
        ///a: Kaim::CNearestEnemyEntityInfo*
        ///count: cl_uint
        internal unsafe static void fya(Kaim.CNearestEnemyEntityInfo* a, uint count)
        {
            *((int*)(((byte*)(a)) + 136)) = ((int)(count));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CNearestEnemyEntityInfo*
        internal unsafe static uint fyb(Kaim.CNearestEnemyEntityInfo* a)
        {
            // Reads back the count that fya writes at offset 136 of this info type.
            return ((uint)(*((int*)(((byte*)(a)) + 136))));
        }

        /// Return Type: void
        ///a: Kaim::CNearestEntityEntityInfo*
        ///count: cl_uint
        internal unsafe static void fyc(Kaim.CNearestEntityEntityInfo* a, uint count)
        {
            *((int*)(((byte*)(a)) + 132)) = ((int)(count));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CNearestEntityEntityInfo*
        internal unsafe static uint fyd(Kaim.CNearestEntityEntityInfo* a)
        {
            // Reads back the count at offset 132 that fyc writes; the offset differs from the
            // other nearest-entity info types.
            return ((uint)(*((int*)(((byte*)(a)) + 132))));
        }

        /// Return Type: void
        ///a: Kaim::CNearestVisibleEnemyEntityInfo*
        ///count: cl_uint
        internal unsafe static void fye(Kaim.CNearestVisibleEnemyEntityInfo* a, uint count)
        {
            *((int*)(((byte*)(a)) + 140)) = ((int)(count));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CNearestVisibleEnemyEntityInfo*
        internal unsafe static uint fyf(Kaim.CNearestVisibleEnemyEntityInfo* a)
        {
            // Reads back the count at offset 140 that fye writes.
            return ((uint)(*((int*)(((byte*)(a)) + 140))));
        }

        /// Return Type: void
        ///a: Kaim::CNearestVisibleEntityEntityInfo*
        ///count: cl_uint
        internal unsafe static void fyg(Kaim.CNearestVisibleEntityEntityInfo* a, uint count)
        {
            *((int*)(((byte*)(a)) + 136)) = ((int)(count));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CNearestVisibleEntityEntityInfo*
        internal unsafe static uint fyh(Kaim.CNearestVisibleEntityEntityInfo* a)
        {
            // Reads back the count at offset 136 that fyg writes.
            return ((uint)(*((int*)(((byte*)(a)) + 136))));
        }

        /// Return Type: void
        ///a: Kaim::CNearestSeenEnemyEntityInfo*
        ///count: cl_uint
        internal unsafe static void fyi(Kaim.CNearestSeenEnemyEntityInfo* a, uint count)
        {
            *((int*)(((byte*)(a)) + 140)) = ((int)(count));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CNearestSeenEnemyEntityInfo*
        internal unsafe static uint fyj(Kaim.CNearestSeenEnemyEntityInfo* a)
        {
            // Reads back the count at offset 140 that fyi writes.
            return ((uint)(*((int*)(((byte*)(a)) + 140))));
        }

        /// Return Type: void
        ///a: Kaim::CNearestSeenEntityEntityInfo*
        ///count: cl_uint
        internal unsafe static void fyk(Kaim.CNearestSeenEntityEntityInfo* a, uint count)
        {
            *((int*)(((byte*)(a)) + 136)) = ((int)(count));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CNearestSeenEntityEntityInfo*
        internal unsafe static uint fyl(Kaim.CNearestSeenEntityEntityInfo* a)
        {
            // Reads back the count at offset 136 that fyk writes.
            return ((uint)(*((int*)(((byte*)(a)) + 136))));
        }


        /// Return Type: float
        ///a: Kaim::oe*
        ///entity1: Kaim::CEntity*
        ///entity2: Kaim::CEntity*
        internal unsafe static float fyo(Kaim.oe* a, Kaim.CEntity* entity1, Kaim.CEntity* entity2)
        {
            // The two entities are first reduced to a single pair id.
            uint pairId = EntityInfoGetPairId(a, entity1, entity2);
            // The pair id is mapped to a value index through the table whose address is at offset
            // 100.
            uint valueIndex = EntityInfoGetValueIndex(*((int*)(((byte*)(a)) + 100)), pairId);
            // The value is then read from the store at offset 4. Both lookups go through the
            // helper functions, and no range check is made on the indices here.
            return EntityInfoGetValue(*((int*)(((byte*)(a)) + 4)), valueIndex);
        }

        /// Return Type: float
        ///a: Kaim::og*
        ///entity1: Kaim::CEntity*
        ///entity2: Kaim::CEntity*
        internal unsafe static float fyt(Kaim.og* a, Kaim.CEntity* entity1, Kaim.CEntity* entity2)
        {
            // Same pair-id step as fyo.
            uint pairId = EntityInfoGetPairId(a, entity1, entity2);
            // The same three-step lookup as fyo, except that the index table is at offset 108
            // instead of 100.
            uint valueIndex = EntityInfoGetValueIndex(*((int*)(((byte*)(a)) + 108)), pairId);
            // The value store is at offset 4, as in fyo.
            return EntityInfoGetValue(*((int*)(((byte*)(a)) + 4)), valueIndex);
        }

        /// Return Type: bool
        ///a: Kaim::oi*
        ///entity: Kaim::CEntity*
        internal unsafe static byte fyz(Kaim.oi* a, Kaim.CEntity* entity)
        {
            byte __ret;
            // Compares the entity's profile pointer at offset 96 (see fxr) with the one stored at
            // offset 8 of this object; a match returns 1.
            if ((((*((int*)(((byte*)(entity)) + 96)))
                        == (*((int*)(((byte*)(a)) + 8))))))
            {
                __ret = 1;
            }
            else
            {
                __ret = 0;
            }
            return __ret;
        }

        /// Return Type: bool
        ///a: Kaim::oj*
        ///entity: Kaim::CEntity*
        internal unsafe static byte fzd(Kaim.oj* a, Kaim.CEntity* entity)
        {
            byte __ret;
            // Same profile-pointer comparison as fyz, for a different object type.
            if ((((*((int*)(((byte*)(entity)) + 96)))
                        == (*((int*)(((byte*)(a)) + 8))))))
            {
                __ret = 1;
            }
            else
            {
                __ret = 0;
            }
            return __ret;
        }
        /// Return Type: cl_uint
        ///a: Kaim::CEntityPointerList*
        ///cell: Kaim::CEntityPointerList::CIterator*
        internal unsafe static uint fze(Kaim.CEntityPointerList* a, Kaim.CEntityPointerList.CIterator* cell)
        {
            // Elements are 20 bytes wide, so the position is (cell pointer − array base at offset
            // 4) / 20. For example, a cell 60 bytes past the base is element 3.
            return (((uint)((*((int*)(((byte*)(cell)) + 4))) - (*((int*)(((byte*)(a)) + 4))))) / 20u);
        }

        /// Return Type: Kaim::CEntityProfile**
        ///a: Kaim::CEntityProfilePointerArray*
        ///i: cl_uint
        internal unsafe static Kaim.CEntityProfile** fzf(Kaim.CEntityProfilePointerArray* a, uint i)
        {
            // Address = data pointer at offset 4 + i × 4. i is not compared with the count, so
            // keep it below fzg's result.
            return ((Kaim.CEntityProfile**)(((int)((i * 4))) + (*((int*)(((byte*)(a)) + 4)))));
        }

        /// Return Type: Kaim::CEntityProfile**
        ///a: Kaim::CEntityProfilePointerArray*
        ///i: cl_uint
        internal unsafe static Kaim.CEntityProfile** ieo(Kaim.CEntityProfilePointerArray* a, uint i)
        {
            // Identical arithmetic to fzf, giving the same element address.
            return ((Kaim.CEntityProfile**)(((int)((i * 4))) + (*((int*)(((byte*)(a)) + 4)))));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CEntityProfilePointerArray*
        internal unsafe static uint fzg(Kaim.CEntityProfilePointerArray* a)
        {
            // Element count at offset 12; the pointer arrays and FloatArray in this class all
            // store it there.
            return ((uint)(*((int*)(((byte*)(a)) + 12))));
        }

        /// Return Type: float*
        ///a: Kaim::FloatArray*
        ///i: cl_uint
        internal unsafe static float* fzj(Kaim.FloatArray* a, uint i)
        {
            // Address = data pointer at offset 4 + i × 4; keep i below fzk's result.
            return ((float*)(((int)((i * 4))) + (*((int*)(((byte*)(a)) + 4)))));
        }

        /// Return Type: cl_uint
        ///a: Kaim::FloatArray*
        internal unsafe static uint fzk(Kaim.FloatArray* a)
        {
            // Element count at offset 12.
            return ((uint)(*((int*)(((byte*)(a)) + 12))));
        }

        /// Return Type: float
        ///a: Kaim::qz*
        ///index: Kaim::kdI_t
        internal unsafe static float fzo(Kaim.qz* a, uint index)
        {
            // The index is used directly, with no pair-id step: it goes through the index table at
            // offset 100 and then the value store at offset 4.
            uint valueIndex = EntityInfoGetValueIndex(*((int*)(((byte*)(a)) + 100)), index);
            return EntityInfoGetValue(*((int*)(((byte*)(a)) + 4)), valueIndex);
        }

        /// Return Type: Kaim::CVertex**
        ///a: Kaim::CVertexPointerArray*
        ///i: cl_uint
        internal unsafe static Kaim.CVertex** fzq(Kaim.CVertexPointerArray* a, uint i)
        {
            // Same base + i × 4 addressing over a vertex pointer array; keep i below fzr's result.
            return ((Kaim.CVertex**)(((int)((i * 4))) + (*((int*)(((byte*)(a)) + 4)))));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CVertexPointerArray*
        internal unsafe static uint fzr(Kaim.CVertexPointerArray* a)
        {
            // Element count at offset 12.
            return ((uint)(*((int*)(((byte*)(a)) + 12))));
        }

        /// Return Type: float
        ///a: Kaim::rb*
        ///index: Kaim::kdI_t
        internal unsafe static float fzt(Kaim.rb* a, uint index)
        {
            // Same direct two-step lookup as fzo: index table at offset 100, value store at offset
            // 4.
            uint valueIndex = EntityInfoGetValueIndex(*((int*)(((byte*)(a)) + 100)), index);
            return EntityInfoGetValue(*((int*)(((byte*)(a)) + 4)), valueIndex);
        }

        /// Return Type: Kaim::CEntity**
        ///a: Kaim::CEntityPointerArray*
        ///i: cl_uint
        internal unsafe static Kaim.CEntity** fzv(Kaim.CEntityPointerArray* a, uint i)
        {
            // Same base + i × 4 addressing over an entity pointer array; keep i below fzw's
            // result.
            return ((Kaim.CEntity**)(((int)((i * 4))) + (*((int*)(((byte*)(a)) + 4)))));
        }

        /// Return Type: cl_uint
        ///a: Kaim::CEntityPointerArray*
        internal unsafe static uint fzw(Kaim.CEntityPointerArray* a)
        {
            // Element count at offset 12.
            return ((uint)(*((int*)(((byte*)(a)) + 12))));
        }

        /// Return Type: float
        ///a: Kaim::qw*
        ///index: Kaim::kdI_t
        internal unsafe static float fzx(Kaim.qw* a, uint index)
        {
            // Same direct two-step lookup as fzo.
            uint valueIndex = EntityInfoGetValueIndex(*((int*)(((byte*)(a)) + 100)), index);
            return EntityInfoGetValue(*((int*)(((byte*)(a)) + 4)), valueIndex);
        }

        /// Return Type: float
        ///a: Kaim::qy*
        ///index: Kaim::kdI_t
        internal unsafe static float fzy(Kaim.qy* a, uint index)
        {
            // Direct lookup like fzo, but the index table sits at offset 108, matching fyt.
            uint valueIndex = EntityInfoGetValueIndex(*((int*)(((byte*)(a)) + 108)), index);
            return EntityInfoGetValue(*((int*)(((byte*)(a)) + 4)), valueIndex);
        }

        /// Return Type: Kaim::CGapArray*
        ///a: Kaim::CGapManager*
        internal unsafe static Kaim.CGapArray* GapManagerGetGaps(Kaim.CGapManager* a)
        {
            // The gap array pointer is stored at offset 4 of the manager.
            return *((Kaim.CGapArray**)(((byte*)(a)) + 4));
        }

        /// Return Type: float
        ///a: Kaim::CGapManager*
        internal unsafe static float gaa(Kaim.CGapManager* a)
        {
            // Float at manager offset 16.
            return *((float*)(((byte*)(a)) + 16));
        }

        /// Return Type: float
        ///a: Kaim::CGapManager*
        internal unsafe static float gab(Kaim.CGapManager* a)
        {
            // Float at manager offset 20.
            return *((float*)(((byte*)(a)) + 20));
        }

        /// Return Type: float
        ///a: Kaim::CGotoAgent*
        internal unsafe static float gag(Kaim.CGotoAgent* a)
        {
            // Float at agent offset 32.
            return *((float*)(((byte*)(a)) + 32));
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CGotoAgent*
        internal unsafe static Kaim.CVector* gah(Kaim.CGotoAgent* a)
        {
            // Returns a pointer into the agent at offset 20, so writes through it change the
            // agent's stored vector.
            return ((Kaim.CVector*)(((byte*)(a)) + 20));
        }
        /// Return Type: float
        ///a: Kaim::CVector*
        ///b: Kaim::CVector*
        internal unsafe static float CVectorDistance(Kaim.CVector* a, Kaim.CVector* b)
        {
            // The square distance is computed first, so only one square root is taken.
            float squareDistance = CVectorSquareDistance(a, b);

            // The root is taken in double and narrowed back to float; for (0,0,0) and (3,4,0) this
            // gives 5.
            return (float)(Math.Sqrt(squareDistance));
        }

        /// Return Type: void
        ///a: Kaim::CPath*
        internal unsafe static void PathClear(Kaim.CPath* a)
        {
            *((int*)(((byte*)(a)) + 8)) = 0;
            *((float*)(((byte*)(a)) + 36)) = 0f;
        }

        /// Return Type: cl_uint
        ///a: Kaim::CVertex*
        internal unsafe static uint gam(Kaim.CVertex* a)
        {
            // The vertex id at offset 0 is read as unsigned, so the −1 set by VertexConstruct
            // appears as 4294967295.
            return ((uint)(*((int*)(((byte*)(a))))));
        }

        /// Return Type: Kaim::CSpatialGraph*
        ///a: Kaim::CVertex*
        internal unsafe static Kaim.CSpatialGraph* VertexGetGraph(Kaim.CVertex* a)
        {
            // The graph pointer at offset 16 is stored as a 32-bit int and is null for a freshly
            // constructed vertex.
            return (Kaim.CSpatialGraph*)(*((int*)(((byte*)(a)) + 16)));
        }

        /// Return Type: Kaim::CVector*
        ///a: Kaim::CVertex*
        internal unsafe static Kaim.CVector* VertexGetPosition(Kaim.CVertex* a)
        {
            // The position lives at vertex offset 4; gaq copies x, y and z into the same three
            // floats, and the pointer returned here aliases them.
            return ((Kaim.CVector*)(((byte*)(a)) + 4));
        }

        /// Return Type: void
        ///a: Kaim::CVertex*
        ///position: Kaim::CVector*
        internal unsafe static void gaq(Kaim.CVertex* a, Kaim.CVector* position)
        {
            *((float*)(((byte*)(a)) + 4))
                = *((float*)((((byte*)(position)))))
                    ;
            *((float*)(((byte*)(a)) + 4 + 4))
                = *((float*)(((byte*)(position)) + 4));
            *((float*)(((byte*)(a)) + 4 + 8))
                = *((float*)(((byte*)(position)) + 8))
                ;
        }

        /// Return Type: cl_uint
        ///a: Kaim::CEdge*
        internal unsafe static uint gax(Kaim.CEdge* a)
        {
            // The edge id at offset 0 is read as unsigned, so the −1 set by EdgeConstruct reads as
            // 4294967295.
            return ((uint)(*((int*)(((byte*)(a))))));
        }

        /// Return Type: Kaim::CSpatialGraph*
        ///a: Kaim::CEdge*
        internal unsafe static Kaim.CSpatialGraph* gay(Kaim.CEdge* a)
        {
            // The edge's graph pointer at offset 4 is null after EdgeConstruct until something
            // stores a graph there.
            return (Kaim.CSpatialGraph*)(*((int*)(((byte*)(a)) + 4)));
        }
}
