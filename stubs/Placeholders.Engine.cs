// Placeholder native types of the Engine area: opaque structs that the code only handles by pointer.
// A type that gets a layout moves out of here into its stand-in file.
public struct Actor {
}
public struct Camera {
}
public struct CollisionInfo {
}
public struct D3DXFLOAT16 {
}
public struct D3DXMATRIX {
}
public struct D3DXVECTOR3 {
}
public struct GUID_PAIR {
}
public struct HashKey {
}
public struct Material {
}
public struct Mesh {
}
public struct Model {
}
public struct ModelFrame {
}
public struct World {
}
public struct _iobuf {
}
public struct ic {
}
public struct pb {
}
public struct pl {
}
public struct pm {
}
public struct rf {
    public struct CFunctionHolder {
    }
}
public struct ri {
    public struct CFunctionHolder {
    }
}
public struct rj {
    public struct CFunctionHolder {
    }
}
namespace std {
    public struct _Container_base {
    }
    public struct _Different_checked_iterator_base_type_tag {
    }
    public struct _Nonscalar_ptr_iterator_tag {
    }
    public struct _Range_checked_iterator_tag {
    }
    public struct _Scalar_ptr_iterator_tag {
    }
    public struct _Unchanged_checked_iterator_base_type_tag {
    }
    public struct _Undefined_move_tag {
    }
    public struct aby {
        public struct abz {
        }
        public struct aca {
        }
    }
    public struct acf {
        public struct _Node {
        }
    }
    public struct acg {
    }
    public struct afg {
    }
    public struct afh {
    }
    public struct afi {
    }
    public struct afj {
    }
    public struct am {
    }
    public struct asq {
    }
    public struct ass {
    }
    public struct atq {
        public struct const_iterator {
        }
        public struct iterator {
        }
    }
    public struct atu {
        public struct atv {
        }
        public struct atw {
        }
    }
    public struct atz {
    }
    public struct aua {
        public struct _Node {
        }
    }
    public struct bd {
    }
    public struct bg {
    }
    public struct bk {
    }
    public struct bo {
    }
    public struct bq {
    }
    public struct cc {
    }
    public struct co {
    }
    public struct cq {
    }
    public struct cs {
    }
    public struct cw {
    }
    public struct de {
    }
    public struct dg {
    }
    public struct di {
    }
    public struct dm {
    }
    public struct ew {
    }
    public struct fx {
    }
    public struct jx {
    }
    public struct mi {
    }
    public struct mj {
        public struct const_iterator {
        }
        public struct iterator {
        }
    }
    public struct mk {
        public struct ml {
        }
        public struct mm {
        }
    }
    public struct mn {
    }
    public struct mq {
    }
    public struct mr {
    }
    public struct ms {
        public struct _Node {
        }
    }
    public struct mt {
    }
    public struct mu {
    }
    public struct mw {
        public struct _Node {
        }
    }
    public struct mx {
    }
    public struct ne {
    }
    public struct nf {
    }
    public struct ng {
    }
    public struct nh {
    }
    public struct ni {
    }
    public struct nj {
    }
    public struct nk {
    }
    public struct nl {
    }
    public struct nm {
    }
    public struct no {
    }
    public struct nv {
    }
    public struct ok {
    }
    public struct ol {
    }
    public struct om {
    }
    public struct oo {
    }
    public struct op {
    }
    public struct oq {
    }
    public struct os {
    }
    public struct random_access_iterator_tag {
    }
    public struct yz {
    }
    public struct zc {
    }
    public struct zd {
    }
    public struct ze {
    }
    public struct zg {
    }
    public struct zh {
    }
    public struct zj {
    }
    public struct zl {
    }
    public struct zo {
    }
    public struct zp {
    }
    public struct zq {
    }
    public struct zt {
    }
    public struct zu {
    }
    public struct zv {
    }
}
namespace stdext {
    public struct att {
    }
}
