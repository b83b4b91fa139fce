// Placeholder native types of the Kynapse area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public partial struct CAttachedEntity {
}
public partial struct CAttackTeam {
}
public partial struct CCellFactorPathFinder {
}
public partial struct CDijkstra {
}
public partial struct CDistanceEntityInfo {
}
public partial struct CElevatorPathObject {
}
public partial struct CEntityAttribute {
}
public partial struct CFBotAction {
}
public partial struct CFBotBrain {
}
public partial struct CFBotEntity {
}
public partial struct CGraphData {
}
public partial struct CHideShootAgent {
}
public partial struct CHideShootTraversal {
}
public partial struct CHostilityEntityInfo {
}
public partial struct CNearestReachableVertexEntityInfo {
}
public partial struct CPathFinder {
}
public partial struct CPathObjectManager {
}
public partial struct CPointInfo {
}
public partial struct CPointLock {
}
public partial struct CPointLockManager {
}
public partial struct CPropagationGraphTraversal {
}
public partial struct CRedBrain {
}
public partial struct CShootAgent {
}
public partial struct CSightEntityInfo {
}
public partial struct CSimpleBlockPathObject {
}
public partial struct CTeam {
}
public partial struct CVisibilityEntityInfo {
}
public partial struct CWanderAgent {
}
public partial struct CZeroHeuristic {
}
public partial struct IConstraint {
}
public partial struct IDisplacementTeam {
}
public partial struct IPathFinder {
}
namespace Kaim {
    public partial struct CAction {
    }
    public partial struct CActionAcceleration {
    }
    public partial struct CActionActivate {
    }
    public partial struct CActionAttribute {
    }
    public partial struct CActionCrouch {
    }
    public partial struct CActionHeadRotate {
    }
    public partial struct CActionJump {
    }
    public partial struct CActionRotate {
    }
    public partial struct CActionShoot {
    }
    public partial struct CActionSpeed {
    }
    public partial struct CActionSteering {
    }
    public partial struct CActionTorsoRotate {
    }
    public partial struct CActionVerticalSpeed {
    }
    public partial struct CAgent {
    }
    public partial struct CAiMesh {
        public partial struct CLocalMap {
        }
    }
    public partial struct CBaseService {
    }
    public partial struct CBrain {
    }
    public partial struct CBrainService {
    }
    public partial struct CConstraint {
    }
    public partial struct CConstraintPointToFleePath {
    }
    public partial struct CData {
    }
    public partial struct CDataReader {
    }
    public partial struct CEdge {
    }
    public partial struct CEntity {
    }
    public partial struct CEntityCanFly {
    }
    public partial struct CEntityDefinition {
    }
    public partial struct CEntityEyePosition {
    }
    public partial struct CEntityGunPosition {
    }
    public partial struct CEntityHeadDirection {
    }
    public partial struct CEntityHealth {
    }
    public partial struct CEntityHearingAcuteness {
    }
    public partial struct CEntityHeight {
    }
    public partial struct CEntityInfo {
    }
    public partial struct CEntityInfoManager {
    }
    public partial struct CEntityKneePosition {
    }
    public partial struct CEntityLength {
    }
    public partial struct CEntityMaxSpeed {
    }
    public partial struct CEntityProfile {
    }
    public partial struct CEntityTeamSide {
    }
    public partial struct CEntityTorsoOrientation {
    }
    public partial struct CEntityVisualAcuteness {
    }
    public partial struct CEntityWidth {
    }
    public partial struct CGap {
    }
    public partial struct CGapManager {
    }
    public partial struct CGotoAgent {
    }
    public partial struct CGraphManager {
        public partial struct CGraphMap {
        }
    }
    public partial struct CHeuristic {
    }
    public partial struct CHeuristicEuclidianDistance {
    }
    public partial struct CMapBuilder {
    }
    public partial struct CMapSegment {
    }
    public partial struct CMbSeed {
    }
    public partial struct CNearestEnemyEntityInfo {
    }
    public partial struct CNearestEntityEntityInfo {
    }
    public partial struct CNearestSeenEnemyEntityInfo {
    }
    public partial struct CNearestSeenEntityEntityInfo {
    }
    public partial struct CNearestVisibleEnemyEntityInfo {
    }
    public partial struct CNearestVisibleEntityEntityInfo {
    }
    public partial struct CPath {
    }
    public partial struct CPathObject {
    }
    public partial struct CPointPair {
    }
    public partial struct CPointWrapper {
    }
    public partial struct CSmartGraphTraversal {
    }
    public partial struct CSpatialGraph {
    }
    public partial struct CTimeManager {
    }
    public partial struct CUdgVertex {
    }
    public partial struct CVector {
    }
    public partial struct CVertex {
    }
    public partial struct CVolume {
    }
    public partial struct CWorld {
    }
    public partial struct CWorldService {
    }
    public partial struct BoolTable {
        public partial struct CBoolReference {
        }
    }
    public partial struct CEntityPointerList {
        public partial struct CIterator {
        }
    }
    public partial struct CEntityProfilePointerArray {
    }
    public partial struct oe {
    }
    public partial struct og {
    }
    public partial struct oi {
    }
    public partial struct oj {
    }
    public partial struct qw {
    }
    public partial struct FloatArray {
    }
    public partial struct qy {
    }
    public partial struct qz {
    }
    public partial struct CVertexPointerArray {
    }
    public partial struct rb {
    }
    public partial struct CEntityPointerArray {
    }
    public partial struct CGapArray {
    }
}
public partial struct KyEndianness {
}
public partial struct KynapseAI {
}
public partial struct KynapseAction {
}
public partial struct KynapseAgent {
}
public partial struct KynapseBrain {
}
public partial struct KynapseBrainService {
}
public partial struct KynapseEntity {
}
public partial struct KynapsePathObject {
}
public partial struct KynapseSkel {
    public partial struct CBigFileDataReader {
        public partial struct RawDataAcc {
        }
    }
}
public partial struct KynapseWorldService {
}
namespace Kynapse {
    public partial struct CParamBlock {}
}
