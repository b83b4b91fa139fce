/*
 * Extends the base actor descriptor with a growable list of shape description pointers and a
 * descriptor type. The constructor enlarges the base's 76-byte block in place, AddShape appends
 * one pointer per call, and SetToDefault resets the base fields and empties the list.
 */
using Math = System.Math;
using Microsoft.VisualC;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace ScriptingSystem
{
    public class MNxActorDesc : MNxActorDescBase
    {
        // NxActorDesc: the base's 76 bytes, then the shape descriptions array (begin +0x4c, end +0x50, capacity +0x54)
        public unsafe MNxActorDesc()
        {
            // Growing the same block keeps the pose and fields the base constructor already wrote,
            // so only the 12 new bytes and the type slot need setting.
            m_actorDesc = (NxActorDescBase*) Module1.realloc((void*) m_actorDesc, 0x58);
            Module1.memset((byte*) m_actorDesc + 0x4c, 0, 12);
            *((int*)((byte*) m_actorDesc + 0x48)) = (int) MActorDescType.NX_ADT_DEFAULT;
        }
        // Takes the shape description into the shapes array: the actor made from this description gets one shape for each
        public unsafe void AddShape(MNxShapeDesc shape)
        {
            byte* desc = (byte*) m_actorDesc;
            // Example: with two shapes, end minus begin is 8 bytes, so count is 2, the buffer
            // grows to 12 bytes and the new pointer lands in slot 2. When the list is empty, begin
            // and end are both 0 and count is 0.
            int count = (*((int*)(desc + 0x50)) - *((int*)(desc + 0x4c))) / 4;
            int* shapes = (int*) Module1.realloc((void*) *((int*)(desc + 0x4c)), (uint) (count + 1) * 4);
            // Only the pointer is stored, so the MNxShapeDesc's native memory must stay valid
            // while this descriptor is used.
            shapes[count] = (int) shape.m_shapeDesc;
            *((int*)(desc + 0x4c)) = (int) shapes;
            *((int*)(desc + 0x50)) = *((int*)(desc + 0x54)) = (int) (shapes + count + 1);
        }
        /// <summary>
        /// Makes the same resets as the base version, and also sets end back to begin, so the shape
        /// list reads as empty while its buffer stays allocated.
        /// </summary>
        public unsafe void SetToDefault()
        {
            byte* desc = (byte*) m_actorDesc;
            *((int*)(desc + 0x30)) = 0;
            *((float*)(desc + 0x34)) = 0f;
            *((float*) desc) = 1f;
            *((float*)(desc + 4)) = 0f;
            *((float*)(desc + 8)) = 0f;
            *((float*)(desc + 12)) = 0f;
            *((float*)(desc + 16)) = 1f;
            *((float*)(desc + 20)) = 0f;
            *((float*)(desc + 24)) = 0f;
            *((float*)(desc + 28)) = 0f;
            *((float*)(desc + 32)) = 1f;
            *((float*)(desc + 36 + 8)) = 0f;
            *((float*)(desc + 36 + 4)) = 0f;
            *((float*)(desc + 36)) = 0f;
            *((int*)(desc + 0x38)) = 0;
            *((int*)(desc + 0x40)) = 0;
            *((int*)(desc + 0x44)) = 0;
            *((short*) (desc + 60)) = 0;
            *((int*)(desc + 0x4c + 4)) = *((int*)(desc + 0x4c));
        }
    }
}
