/*
 * Wraps a native physics actor pointer and gives managed code a collision event on it. Handlers
 * subscribe through OnCollision, whose add and remove are synchronized on the instance.
 * OnContactNotify is a public virtual entry point that forwards a contact's pair index, other
 * actor and normal force to every subscribed handler.
 */
using Math = System.Math;
using Microsoft.VisualC;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace ScriptingSystem
{
    public class MNxActor
    {
        private CollisionNotify collisionNotify;
        public object UserObject;
        public MActor Parent;
        internal static Hashtable s_nxActors = new Hashtable();
        internal static int s_nxActorsIndex = 0;
        internal unsafe NxActor* m_actor;
        internal unsafe MNxActor(NxActor* actor)
        {
            m_actor = actor;
        }
        public event CollisionNotify OnCollision {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                collisionNotify = (CollisionNotify) Delegate.Combine(collisionNotify, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                collisionNotify = (CollisionNotify) Delegate.Remove(collisionNotify, value);
            }
        }
        /// <summary>
        /// Copies the delegate to a local before the null test, so a handler removed on another
        /// thread between the test and the call cannot leave a null to invoke.
        /// </summary>
        [SpecialName]
        protected void raise_OnCollision(int value0, MNxActor value1, MVector value2)
        {
            CollisionNotify notify = this.collisionNotify;
            if (notify != null)
            {
                notify(value0, value1, value2);
            }
        }
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValid()
        {
            // Checks only that a native pointer was set, not the state of the object it points to.
            return (this.m_actor != null);
        }
        public virtual void OnContactNotify(int pairIndex, MNxActor otherActor, MVector normalForce)
        {
            CollisionNotify notify = this.collisionNotify;
            if (notify != null)
            {
                notify(pairIndex, otherActor, normalForce);
            }
        }
    }
}
