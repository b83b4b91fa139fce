// Placeholder native types of the Engine area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 4096)]
public partial struct Actor {
}
public partial struct Camera {
}
public partial struct CollisionInfo {
}
public partial struct D3DXFLOAT16 {
}
public partial struct D3DXMATRIX {
}
public partial struct D3DXVECTOR3 {
}
public partial struct GUID_PAIR {
}
public partial struct HashKey {
}
public partial struct Material {
}
public partial struct Mesh {
}
public partial struct Model {
}
public partial struct ModelFrame {
}
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Explicit, Size = 4096)]
public partial struct World {
}
public partial struct MNxUserTriggerReportGcRoot {
}
public partial struct pb {
}
public partial struct pl {
}
public partial struct pm {
}
public partial struct rf {
    public partial struct CFunctionHolder {
    }
}
public partial struct ri {
    public partial struct CFunctionHolder {
    }
}
public partial struct rj {
    public partial struct CFunctionHolder {
    }
}
namespace std {
    public partial struct _Container_base {
    }
    public partial struct _Different_checked_iterator_base_type_tag {
    }
    public partial struct _Nonscalar_ptr_iterator_tag {
    }
    public partial struct _Range_checked_iterator_tag {
    }
    public partial struct _Scalar_ptr_iterator_tag {
    }
    public partial struct _Unchanged_checked_iterator_base_type_tag {
    }
    public partial struct _Undefined_move_tag {
    }
    public partial struct FloatList {
        public partial struct const_iterator {
        }
        public partial struct iterator {
        }
    }
    public partial struct FloatListNod {
        public partial struct _Node {
        }
    }
    public partial struct acg {
    }
    public partial struct afg {
    }
    public partial struct afh {
    }
    public partial struct FloatListNodeAllocator {
    }
    public partial struct FloatListNodePointerAllocator {
    }
    public partial struct StringVectorIterator {
    }
    public partial struct asq {
    }
    public partial struct ass {
    }
    public partial struct IntSet {
        public partial struct const_iterator {
        }
        public partial struct iterator {
        }
    }
    public partial struct IntKeyPairList {
        public partial struct const_iterator {
        }
        public partial struct iterator {
        }
    }
    public partial struct IntLess {
    }
    public partial struct IntTreeNod {
        public partial struct _Node {
        }
    }
    public partial struct bg {
    }
    public partial struct bk {
    }
    public partial struct bo {
    }
    public partial struct bq {
    }
    public partial struct cc {
    }
    public partial struct co {
    }
    public partial struct cq {
    }
    public partial struct cs {
    }
    public partial struct IntAllocator {
    }
    public partial struct de {
    }
    public partial struct dg {
    }
    public partial struct di {
    }
    public partial struct dm {
    }
    public partial struct ew {
    }
    public partial struct StringVector {
    }
    public partial struct FloatAllocator {
    }
    public partial struct IntVector {
    }
    public partial struct FloatIntMap {
        public partial struct const_iterator {
        }
        public partial struct iterator {
        }
    }
    public partial struct IntList {
        public partial struct const_iterator {
        }
        public partial struct iterator {
        }
    }
    public partial struct FloatLess {
    }
    public partial struct ConstFloatIntPair {
    }
    public partial struct FloatIntPair {
    }
    public partial struct IntListNod {
        public partial struct _Node {
        }
    }
    public partial struct mt {
    }
    public partial struct IntListNodeAllocator {
    }
    public partial struct FloatIntTreeNod {
        public partial struct _Node {
        }
    }
    public partial struct ConstFloatIntPairAllocator {
    }
    public partial struct FloatIntTreeNodeAllocator {
    }
    public partial struct nf {
    }
    public partial struct ng {
    }
    public partial struct IntListNodePointerAllocator {
    }
    public partial struct ni {
    }
    public partial struct FloatIntMapTraits {
    }
    public partial struct FloatIntTreeNodePointerAllocator {
    }
    public partial struct nl {
    }
    public partial struct nm {
    }
    public partial struct NetworkClientPointerVector {
    }
    public partial struct IntVectorIterator {
    }
    public partial struct GuidPairVector {
    }
    public partial struct IntVectorVal {
    }
    public partial struct GuidPairVectorIterator {
    }
    public partial struct IntVectorConstIterator {
    }
    public partial struct GuidPairVectorConstIterator {
    }
    public partial struct oq {
    }
    public partial struct os {
    }
    public partial struct random_access_iterator_tag {
    }
    public partial struct NxActorPointerVectorIterator {
    }
    public partial struct NxActorPointerVector {
    }
    public partial struct zd {
    }
    public partial struct HistoryLineVector {
    }
    public partial struct CollisionInfoVector {
    }
    public partial struct zh {
    }
    public partial struct NxActorPointerAllocator {
    }
    public partial struct CollisionInfoAllocator {
    }
    public partial struct NxActorPointerVectorVal {
    }
    public partial struct zp {
    }
    public partial struct CollisionInfoVectorVal {
    }
    public partial struct NxActorPointerVectorConstIterator {
    }
    public partial struct zu {
    }
    public partial struct zv {
    }
}
namespace stdext {
    public partial struct IntKeyHashMap {
    }
}
