/*
 * Read-only views of a native path finder service, casting m_kyService to IPathFinder on every
 * call. The constraint and path wrappers get addresses inside the service's native struct. The
 * constraint wrapper's bDelete stays false, so its finalizer never deletes that memory.
 */
using System;
using Kaim;

namespace ScriptingSystem
{
	public class MKynapsePathFinder : MKynapseBrainService
	{
		internal unsafe MKynapsePathFinder(CBrainService *service):base()
		{
			m_kyService=service;
		}
		public unsafe MKynapseAction Action
		{
			get{
				// A new action wrapper is built from the native m_action, cast to int, on each
				// read.
				return new MKynapseAction((int)(((IPathFinder*)this.m_kyService)->m_action));
			}
		}
		public unsafe float GetTargetSpeed()
		{
			return ((IPathFinder*)this.m_kyService)->m_targetSpeed;
		}

		/// <summary>
		/// Both bounds are written through the ref parameters from the service's min and max
		/// distance fields.
		/// </summary>
		public unsafe void GetDistanceToTarget(ref float distMin,ref float distMax)
		{
			distMin=((IPathFinder*)this.m_kyService)->m_minDistanceToTarget;
			distMax=((IPathFinder*)this.m_kyService)->m_maxDistanceToTarget;
		}
		public unsafe MKynapseConstraint GetDefaultConstraint()
		{
			return new MKynapseConstraint(&((IPathFinder*)this.m_kyService)->m_constraint);
		}
		public unsafe MKynapseSpatialGraph GetGraph()
		{
			return new MKynapseSpatialGraph(((IPathFinder*)this.m_kyService)->m_graphAndBank);
		}
		public unsafe MKynapsePath GetPath()
		{
			return new MKynapsePath(&((IPathFinder*)this.m_kyService)->m_path);
		}
	}
}
