/*
 * Holds a native spring-and-damper effector pointer for managed callers; the wrapper only stores
 * it and neither reads nor frees it.
 */
using Math = System.Math;
using Microsoft.VisualC;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

namespace ScriptingSystem
{
    public class MNxSpringAndDamperEffector
    {
        internal unsafe NxSpringAndDamperEffector* m_spdEffector;
        internal unsafe MNxSpringAndDamperEffector(NxSpringAndDamperEffector* effector)
        {
            m_spdEffector = effector;
        }
    }
}
