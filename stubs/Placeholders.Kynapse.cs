// Placeholder native types of the Kynapse area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public struct CActionAcceleration {
}
public struct CAgent {
}
public struct CAttachedEntity {
}
public struct CAttackTeam {
}
public struct CCellFactorPathFinder {
}
public struct CDijkstra {
}
public struct CDistanceEntityInfo {
}
public struct CEdge {
}
public struct CElevatorPathObject {
}
public struct CEntity {
}
public struct CEntityAttribute {
}
public struct CFBotAction {
}
public struct CFBotBrain {
}
public struct CFBotEntity {
}
public struct CGraphData {
}
public struct CHideShootAgent {
}
public struct CHideShootTraversal {
}
public struct CHostilityEntityInfo {
}
public struct CNearestReachableVertexEntityInfo {
}
public struct CPathFinder {
}
public struct CPathObjectManager {
}
public struct CPointInfo {
}
public struct CPointLock {
}
public struct CPointLockManager {
}
public struct CPropagationGraphTraversal {
}
public struct CRedBrain {
}
public struct CShootAgent {
    public struct ShooterAgentState {
    }
}
public struct CSightEntityInfo {
}
public struct CSimpleBlockPathObject {
}
public struct CSpatialGraph {
}
public struct CTeam {
}
public struct CVertex {
}
public struct CVisibilityEntityInfo {
}
public struct CWanderAgent {
}
public struct CZeroHeuristic {
}
public struct IConstraint {
}
public struct IDisplacementTeam {
}
public struct IPathFinder {
}
namespace Kaim {
    public struct CAction {
    }
    public struct CActionAcceleration {
    }
    public struct CActionActivate {
    }
    public struct CActionAttribute {
    }
    public struct CActionCrouch {
    }
    public struct CActionHeadRotate {
    }
    public struct CActionJump {
    }
    public struct CActionRotate {
    }
    public struct CActionShoot {
    }
    public struct CActionSpeed {
    }
    public struct CActionSteering {
    }
    public struct CActionTorsoRotate {
    }
    public struct CActionVerticalSpeed {
    }
    public struct CAgent {
    }
    public struct CAiMesh {
        public struct CLocalMap {
        }
    }
    public struct CBaseService {
    }
    public struct CBrain {
    }
    public struct CBrainService {
    }
    public struct CConstraint {
    }
    public struct CConstraintPointToFleePath {
    }
    public struct CData {
    }
    public struct CDataReader {
    }
    public struct CEdge {
    }
    public struct CEntity {
    }
    public struct CEntityCanFly {
    }
    public struct CEntityDefinition {
    }
    public struct CEntityEyePosition {
    }
    public struct CEntityGunPosition {
    }
    public struct CEntityHeadDirection {
    }
    public struct CEntityHealth {
    }
    public struct CEntityHearingAcuteness {
    }
    public struct CEntityHeight {
    }
    public struct CEntityInfo {
    }
    public struct CEntityInfoManager {
    }
    public struct CEntityKneePosition {
    }
    public struct CEntityLength {
    }
    public struct CEntityMaxSpeed {
    }
    public struct CEntityProfile {
    }
    public struct CEntityTeamSide {
    }
    public struct CEntityTorsoOrientation {
    }
    public struct CEntityVisualAcuteness {
    }
    public struct CEntityWidth {
    }
    public struct CGap {
    }
    public struct CGapManager {
    }
    public struct CGotoAgent {
    }
    public struct CGraphManager {
        public struct CGraphMap {
        }
    }
    public struct CHeuristic {
    }
    public struct CHeuristicEuclidianDistance {
    }
    public struct CMapBuilder {
    }
    public struct CMapSegment {
    }
    public struct CMbSeed {
    }
    public struct CNearestEnemyEntityInfo {
    }
    public struct CNearestEntityEntityInfo {
    }
    public struct CNearestSeenEnemyEntityInfo {
    }
    public struct CNearestSeenEntityEntityInfo {
    }
    public struct CNearestVisibleEnemyEntityInfo {
    }
    public struct CNearestVisibleEntityEntityInfo {
    }
    public struct CPath {
    }
    public struct CPathObject {
    }
    public struct CPointPair {
    }
    public struct CPointWrapper {
    }
    public struct CSmartGraphTraversal {
    }
    public struct CSpatialGraph {
    }
    public struct CTimeManager {
    }
    public struct CUdgVertex {
    }
    public struct CVector {
    }
    public struct CVertex {
    }
    public struct CVolume {
    }
    public struct CWorld {
    }
    public struct CWorldService {
    }
    public struct oa {
        public struct CBoolReference {
        }
    }
    public struct ob {
        public struct CIterator {
        }
    }
    public struct oc {
    }
    public struct oe {
    }
    public struct og {
    }
    public struct oi {
    }
    public struct oj {
    }
    public struct qw {
    }
    public struct qx {
    }
    public struct qy {
    }
    public struct qz {
    }
    public struct ra {
    }
    public struct rb {
    }
    public struct rc {
    }
    public struct rd {
    }
}
public struct KyEndianness {
}
public struct KynapseAI {
}
public struct KynapseAction {
}
public struct KynapseAgent {
}
public struct KynapseBrain {
}
public struct KynapseBrainService {
}
public struct KynapseEntity {
}
public struct KynapsePathObject {
}
public struct KynapseSkel {
    public struct CBigFileDataReader {
        public struct RawDataAcc {
        }
    }
}
public struct KynapseWorldService {
}
namespace Kynapse {
    public struct CParamBlock {}
}
