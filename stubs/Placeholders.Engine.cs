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
public partial struct ic {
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
    public partial struct aby {
        public partial struct abz {
        }
        public partial struct aca {
        }
    }
    public partial struct acf {
        public partial struct _Node {
        }
    }
    public partial struct acg {
    }
    public partial struct afg {
    }
    public partial struct afh {
    }
    public partial struct afi {
    }
    public partial struct afj {
    }
    public partial struct am {
    }
    public partial struct asq {
    }
    public partial struct ass {
    }
    public partial struct atq {
        public partial struct const_iterator {
        }
        public partial struct iterator {
        }
    }
    public partial struct atu {
        public partial struct atv {
        }
        public partial struct atw {
        }
    }
    public partial struct atz {
    }
    public partial struct aua {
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
    public partial struct cw {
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
    public partial struct fx {
    }
    public partial struct jx {
    }
    public partial struct mi {
    }
    public partial struct mj {
        public partial struct const_iterator {
        }
        public partial struct iterator {
        }
    }
    public partial struct mk {
        public partial struct ml {
        }
        public partial struct mm {
        }
    }
    public partial struct mn {
    }
    public partial struct mq {
    }
    public partial struct mr {
    }
    public partial struct ms {
        public partial struct _Node {
        }
    }
    public partial struct mt {
    }
    public partial struct mu {
    }
    public partial struct mw {
        public partial struct _Node {
        }
    }
    public partial struct mx {
    }
    public partial struct ne {
    }
    public partial struct nf {
    }
    public partial struct ng {
    }
    public partial struct nh {
    }
    public partial struct ni {
    }
    public partial struct nj {
    }
    public partial struct nk {
    }
    public partial struct nl {
    }
    public partial struct nm {
    }
    public partial struct no {
    }
    public partial struct nv {
    }
    public partial struct ok {
    }
    public partial struct ol {
    }
    public partial struct om {
    }
    public partial struct oo {
    }
    public partial struct op {
    }
    public partial struct oq {
    }
    public partial struct os {
    }
    public partial struct random_access_iterator_tag {
    }
    public partial struct yz {
    }
    public partial struct zc {
    }
    public partial struct zd {
    }
    public partial struct ze {
    }
    public partial struct zg {
    }
    public partial struct zh {
    }
    public partial struct zj {
    }
    public partial struct zl {
    }
    public partial struct zo {
    }
    public partial struct zp {
    }
    public partial struct zq {
    }
    public partial struct zt {
    }
    public partial struct zu {
    }
    public partial struct zv {
    }
}
namespace stdext {
    public partial struct att {
    }
}
