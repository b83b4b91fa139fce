/*
 * Wraps native engine types for scripts: colors, materials, bounding boxes, model frames and
 * models. Each wrapper holds a pointer to native memory plus a needToDelete flag that says whether
 * it owns that memory; wrappers built from an existing pointer or integer handle borrow it.
 * Properties read and write the native fields in place, and nested wrappers such as box corners
 * and frame matrices point into the parent's memory. Owned memory is freed from the finalizer, or
 * from Dispose in the case of MModel.
 */
using System;
using static ScriptingSystem.NativeMethods;

namespace ScriptingSystem
{
    public class MFloatColor
    {
        /// <summary>
        /// Native color storage, either allocated here (needToDelete true) or borrowed from its
        /// owner.
        /// </summary>
        internal unsafe FloatColor *m_color;
        internal bool needToDelete;
        /// <summary>
        /// Unpacks a 32-bit color with alpha in the top byte, then red, green and blue, scaling
        /// each byte to 0..1. For example, 0x80FF0000 gives a about 0.502, r 1, g 0 and b 0.
        /// </summary>
        public unsafe MFloatColor(uint color) {
            m_color = (FloatColor*)OperatorNew((uint)sizeof(FloatColor));

            m_color->r = ((color >> 16) & 255) / 255.0F;
            m_color->g = ((color >> 8) & 255) / 255.0F;
            m_color->b = ((color >> 0) & 255) / 255.0F;
            m_color->a = ((color >> 24) & 255) / 255.0F;
            needToDelete = true;
        }
        /// <summary>
        /// Stores the channels as given, and nothing is clamped until Clamp is called.
        /// </summary>
        public unsafe MFloatColor(float r, float g, float b, float a) {
            m_color = (FloatColor*)OperatorNew((uint)sizeof(FloatColor));
            m_color->r = r; m_color->g = g; m_color->b = b; m_color->a = a;
            needToDelete = true;
        }
        /// <summary>
        /// Allocates an owned color with every channel, alpha included, set to zero.
        /// </summary>
        public unsafe MFloatColor() {
            m_color = (FloatColor*)OperatorNew((uint)sizeof(FloatColor));
            m_color->r = 0; m_color->g = 0; m_color->b = 0; m_color->a = 0;
            needToDelete = true;
        }

        /// <summary>
        /// Borrows a color that lives inside another native object, so writes go straight to it and
        /// the finalizer leaves it alone.
        /// </summary>
        internal unsafe MFloatColor(FloatColor *floatColor) {
            m_color = floatColor; needToDelete = false;
        }


        /// <summary>
        /// Uses the same byte layout as the packed-color constructor, but writes into the existing
        /// storage instead of allocating.
        /// </summary>
        public unsafe void Set(uint color) {
            m_color->r = ((color >> 16) & 255) / 255.0F;
            m_color->g = ((color >> 8) & 255) / 255.0F;
            m_color->b = ((color >> 0) & 255) / 255.0F;
            m_color->a = ((color >> 24) & 255) / 255.0F;
        }
        public unsafe void Set(float red, float green, float blue, float alpha) {
            m_color->r = red; m_color->g = green; m_color->b = blue; m_color->a = alpha;
        }
        /// <summary>
        /// Copies r, g and b into a new vector and drops alpha, so the vector does not follow later
        /// color changes.
        /// </summary>
        public unsafe MVector ToVector3() {
            return new MVector(m_color->r, m_color->g, m_color->b);
        }
        public unsafe MVector4 ToVector4() {
            return new MVector4(m_color->r, m_color->g, m_color->b, m_color->a);
        }
        public unsafe void Clamp() {
            m_color->Clamp01();
        }

        public unsafe float r {
            get { return m_color->r; }
            set { m_color->r = value; }
        }
        public unsafe float g {
            get { return m_color->g; }
            set { m_color->g = value; }
        }
        public unsafe float b {
            get { return m_color->b; }
            set { m_color->b = value; }
        }
        public unsafe float a {
            get { return m_color->a; }
            set { m_color->a = value; }
        }

        /// <summary>
        /// Frees the storage only when this wrapper allocated it, because borrowed colors belong to
        /// their owner.
        /// </summary>
        unsafe private void __dtor() {
            if (needToDelete) {
                if (m_color != null) {
                    OperatorDelete(m_color);
                }
            }
        }
        ~MFloatColor() {
            Dispose(false);
        }
        /// <summary>
        /// The finalizer calls this with false, which is the path that frees native memory; a call
        /// with true frees nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposing) {
                __dtor();
            }
        }
    }

    //This is a wrapper class around the Material class.
    public class MMaterial
    {
        /// <summary>
        /// Each constructor borrows the native material and leaves needToDelete false.
        /// </summary>
        internal unsafe Material *m_material;
        internal bool needToDelete;

        public unsafe MMaterial(Material *material) {
            m_material = material;
            needToDelete = false;
        }

        /// <summary>
        /// Treats the integer as the address of a native material.
        /// </summary>
        internal unsafe MMaterial(uint material) : this((Material*)material) {
        }

        internal unsafe MMaterial(int material) : this((Material*)material) {
        }

        public unsafe void UpdateStates() {
            Material_UpdateStates(m_material);
        }

        /// <summary>
        /// Passes both native pointers to Material_CloneTo, with this material as the source, so
        /// both wrappers must hold a live material.
        /// </summary>
        public unsafe void CloneTo(MMaterial newMaterial) {
            Material_CloneTo(m_material, newMaterial.m_material);
        }

        /// <summary>
        /// Pair each AddRef with one Release.
        /// </summary>
        public unsafe void AddRef() {
            Material_AddRef(m_material);
        }

        
        /// <summary>
        /// Returns the raw pointer, and the wrapper keeps no record of what the caller does with
        /// it.
        /// </summary>
        public unsafe Material* GetCPPMaterial() {
            return m_material;
        }
       

        /// <summary>
        /// Drops a native reference and clears needToDelete so the finalizer cannot release it a
        /// second time.
        /// </summary>
        public unsafe void Release() {
            Material_Release(m_material);
            needToDelete = false;
        }

        public unsafe float Friction {
            get { return m_material->Friction; }
        }
        public unsafe float Restitution {
            get { return m_material->Restitution; }
        }

        /// <summary>
        /// Releases rather than frees, and runs only when needToDelete is set.
        /// </summary>
        unsafe private void __dtor() {
            if (needToDelete) {
                if (m_material!=null) {
                    Material_Release(m_material);
                }
            }
        }
        ~MMaterial() {
            Dispose(false);
        }
        /// <summary>
        /// The finalizer calls this with false, which is the only path that reaches __dtor.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (!disposing) {
                __dtor();
            }
        }
    }

    /// <summary>
    /// Offers static access only, and instances hold no state.
    /// </summary>
    public class MMaterialManager
    {
        public MMaterialManager() {

        } 

        /// <summary>
        /// Asks the native manager on every read, so nothing is cached.
        /// </summary>
        static public unsafe int NumMaterialTypes {
            get {
                return MaterialManager_GetNumMaterialTypes();
            }
        }
    }

    public class MBBox
    {
        /// <summary>
        /// The constructor borrows the box, and __dtor frees it only when needToDelete is true.
        /// </summary>
        internal unsafe BBox *m_bbox;
        internal MVector m_Max;
        internal MVector m_Min;
        internal bool needToDelete;

        unsafe private void __dtor() {
            if (needToDelete) {
                if (m_bbox != null) {
                    OperatorDelete(m_bbox);
                }
            }
        }
        /// <summary>
        /// Max and Min point into this box's own corner fields, so changes made through them move
        /// the box directly.
        /// </summary>
        public unsafe MBBox(BBox *bbox) {
            needToDelete = false;

            m_bbox = bbox;

            m_Max = new MVector(&(bbox->max));
            m_Min = new MVector(&(bbox->min));
        }

        public MVector Max {
            get { return m_Max; }
        }

        public MVector Min {
            get { return m_Min; }
        }

        public unsafe bool Touches(MBBox otherBox) {
            return BBoxTouches(m_bbox, otherBox.m_bbox);
        }

        public unsafe bool IsPointInBox(MVector point) {
            return BBox_IsPointInBox(m_bbox, point.m_vector);
        }

        /// <summary>
        /// Passes both corners of each box to Intersects explicitly, where Touches hands the whole
        /// boxes to BBoxTouches.
        /// </summary>
        public unsafe bool IntersectsOtherBox(MBBox otherBox) {
            BBox *otherBoxBox = otherBox.m_bbox;
            BBox *box = m_bbox;

            return Intersects(&(box->min), &(box->max), &(otherBoxBox->min), &(otherBoxBox->max));
        }

        /// <summary>
        /// The native call takes the radius before the origin, the reverse of this method's
        /// parameter order.
        /// </summary>
        public unsafe bool IntersectsSphere(MVector origin, float radius) {
            return BBox_IntersectsSphere(m_bbox, radius, origin.m_vector);
        }

        ~MBBox() {
            Dispose(false);
        }
        protected virtual void Dispose(bool disposing) {
            if (!disposing) {
                __dtor();
            }
        }
    }

    public partial class MModelFrame
    {
        /// <summary>
        /// Native frame, which may be null when the handle passed in was zero.
        /// </summary>
        internal unsafe ModelFrame *m_modelframe;

        internal MMatrix m_TransformationMatrix;
        internal MMatrix m_CombinedTransformationMatrix;

        internal string m_Name;

        /// <summary>
        /// Reads the integer as a frame address. For a zero handle the matrices and name stay null.
        /// Otherwise the matrices point into the frame, and the name is copied into a managed
        /// string, so later native renames are not seen.
        /// </summary>
        internal unsafe MModelFrame(uint frame) {
            m_modelframe = (ModelFrame*)frame;
            if (m_modelframe != null) {
                m_TransformationMatrix = new MMatrix(&(m_modelframe->TransformationMatrix));
                m_CombinedTransformationMatrix = new MMatrix(&(m_modelframe->CombinedTransformationMatrix));
                m_Name = new string(m_modelframe->Name);
            }
        }

        public string Name {
            get { return m_Name; }
        }

        public unsafe MModelFrame FrameSibling {
            get {
                unsafe {
                    // Each access builds a new wrapper, so two reads of the same sibling give
                    // different objects. A zero address means there is no sibling and yields null.
                    uint Frame = (uint)m_modelframe->frameSibling;
                    if (Frame != 0) return new MModelFrame(Frame);
                    return null;
                }
            }
        }

        public unsafe MModelFrame FrameFirstChild {
            get {
                unsafe {
                    // Works the same way as FrameSibling: a new wrapper on each read, and null
                    // when the address is zero.
                    uint Frame = (uint)m_modelframe->frameFirstChild;
                    if (Frame != 0) return new MModelFrame(Frame);
                    return null;
                }
            }
        }

        /// <summary>
        /// Works on mesh 0 only. With no mesh, the getter reports false and the setter does
        /// nothing.
        /// </summary>
        public unsafe bool IsHidden {
            get {
                Mesh *mesh = ModelFrame_GetMesh(m_modelframe, 0);
                if (mesh != null)
                    return mesh->isHidden;
                return false;
            }
            set {
                Mesh *mesh = ModelFrame_GetMesh(m_modelframe, 0);
                if (mesh != null)
                    mesh->isHidden = value;
            }
        }

        public MMatrix TransformationMatrix {
            get { return m_TransformationMatrix; }
        }

        public MMatrix CombinedTransformationMatrix {
            get { return m_CombinedTransformationMatrix; }
        }

        /// <summary>
        /// Adds a reference to the new material before releasing the old one, so putting back the
        /// material already in the slot does not drop its count to zero in between. Nothing happens
        /// when the frame has no mesh.
        /// </summary>
        public unsafe void SetMaterial(int MatIndex, MMaterial material) {
            if (ModelFrame_GetMesh(m_modelframe, 0) != null) {
                Material_AddRef(material.m_material);
                Material_Release(*ModelFrame_GetMesh(m_modelframe, 0)->GetMaterial(MatIndex));
                *ModelFrame_GetMesh(m_modelframe, 0)->GetMaterial(MatIndex) = material.m_material;
            }
        }

        public unsafe void UpdateChildrenMatrices() {
            ModelFrame_UpdateChildrenMatrices(m_modelframe);
        }


        public unsafe void Draw() {
            ModelFrame_Draw(m_modelframe);
        }

        /// <summary>
        /// The returned wrapper takes the pointer without AddRef, and its needToDelete is false, so
        /// it never releases the material either.
        /// </summary>
        public unsafe MMaterial GetMaterial(int MatIndex) {
            if (ModelFrame_GetMesh(m_modelframe, 0) == null) {
                return null;
            } else {
                Material *theMat = *ModelFrame_GetMesh(m_modelframe, 0)->GetMaterial(MatIndex);
                return new MMaterial(theMat);
            }
        }

        /// <summary>
        /// Without a mesh, this returns a default MVector rather than null, and GetLocalBBoxMin
        /// does the same.
        /// </summary>
        public unsafe MVector GetLocalBBoxMax() {
            Mesh *pmesh = ModelFrame_GetMesh(m_modelframe, 0);
            if (pmesh!=null)
                return new MVector(pmesh->bBoxMax);
            return new MVector();
        }
        public unsafe MVector GetLocalBBoxMin() {
            Mesh *pmesh = ModelFrame_GetMesh(m_modelframe, 0);
            if (pmesh!=null)
                return new MVector(pmesh->bBoxMin);
            return new MVector();
        }

        /// <summary>
        /// True when the frame has mesh 0; the mesh-based members above depend on this.
        /// </summary>
        public unsafe bool HasMesh() {
            return ModelFrame_GetMesh(m_modelframe, 0) != null;
        }
    }

    public partial class MModel : MarshalByRefObject, IDisposable
    {
        /// <summary>
        /// True only for models created by the public constructor, and CleanUp releases and frees
        /// only those.
        /// </summary>
        internal bool needToDelete;

        internal unsafe Model* m_model;
        internal MMatrix m_rootTransform;
        /// <summary>
        /// Set after the first Dispose or finalize so that CleanUp runs once, since m_model itself
        /// is not nulled.
        /// </summary>
        protected bool disposed;

        /// <summary>
        /// Borrows an existing model, and its root transform wraps the model's own matrix field.
        /// </summary>
        internal unsafe MModel(Model *model) {
            m_model = model;

            m_rootTransform = new MMatrix(&(model->m_RootTransform));
            needToDelete = false;
        }

        internal unsafe MModel(uint model) : this((Model*)model) {
        }

        internal unsafe MModel(int model) : this((Model*)model) {
        }

        /// <summary>
        /// Allocates and creates an owned model, and records this model as the owner of the
        /// root-transform wrapper.
        /// </summary>
        public unsafe MModel() {
            m_model = Model_Create((Model*)OperatorNew((uint)sizeof(Model)));
            m_rootTransform = new MMatrix(&(m_model->m_RootTransform));
            m_rootTransform.m_owner = this;
            needToDelete = true;
        }

        /// <summary>
        /// Releases and then frees only an owned model, and is skipped once disposed is true.
        /// </summary>
        protected unsafe virtual void CleanUp(bool disposing) {
            if (!disposed) {
                if (needToDelete) {
                    Model *model = m_model;
                    if (model != null) {
                        Model_Release(model);
                        OperatorDelete(model);
                    }
                }
            }
        }

        public unsafe bool IsLoaded() {
            // Native functions that take StaticModel* receive this same model pointer
            // reinterpreted.
            return IsDynamicModelLoaded((StaticModel *)m_model);
        }

        

        public unsafe void CloneAnimations(MModel from) {
            Model_CloneAnimations(m_model, from.m_model);
        }

        public unsafe void Pause() {
            PauseModel(m_model);
        }

        public unsafe void SetAutoBBox() {
            SetAutoBBoxDynamicModel((StaticModel *)m_model);
        }

        public unsafe bool UpdateMatricesOnlyInView {
            get { return m_model->m_UpdateMatricesOnlyInView; }
            set { m_model->m_UpdateMatricesOnlyInView = value; }
        }

        public unsafe bool InitCollisionMesh {
            get { return m_model->m_InitCollisionMesh; }
            set { m_model->m_InitCollisionMesh = value; }
        }

        
        public unsafe void UpdateWorldBBox() {
            UpdateDynBBoxDynamicModel((StaticModel *)m_model);
        }

        public unsafe void Unpause() {
            UnpauseModel(m_model);
        }

        public unsafe MModelFrame GetRootFrame() {
            // Each call returns a new frame wrapper over the model's root frame.
            return new MModelFrame(m_model->m_Attributes.m_frame);
        }

        /// <summary>
        /// Casts the native result to an integer handle. A zero result still yields a wrapper, with
        /// its matrices and name null.
        /// </summary>
        public unsafe MModelFrame GetFrameNearestToPoint(MVector worldPoint) {
            return new MModelFrame((uint)GetModelFrameNearestToPoint((StaticModel *)m_model, worldPoint.m_vector));
        }

        public unsafe int GetNumAnimations() {
            return Model_GetNumAnimations(m_model);
        }

        public unsafe bool IsPlaying(int AnimationIndex) {
            return Model_IsPlaying(m_model, AnimationIndex);
        }

        public unsafe bool IsPlaying() {
            return Model_IsPlaying(m_model);
        }

        /// <summary>
        /// All the overloads below reduce to this native call and fill in the arguments they omit.
        /// </summary>
        public unsafe void TransitionToAnimation(int AnimationIndex, float TransitionTime, float Weighting, float StartAtTime, float PlaySpeed) {
            Model_TransitionToAnimation(m_model, AnimationIndex, TransitionTime, Weighting, StartAtTime, PlaySpeed);
        }

        public unsafe void TransitionToAnimation(int AnimationIndex, float TransitionTime, float Weighting, float PlaySpeed) {
            //No Start At Time
            Model_TransitionToAnimation(m_model, AnimationIndex, TransitionTime, Weighting, 0.0F, PlaySpeed);
        }

        /// <summary>
        /// Weighting is passed as -1, the same value TransitionToAnimationPlaySpeed uses.
        /// </summary>
        public unsafe void TransitionToAnimation(int AnimationIndex, float TransitionTime) {
            //No start at time, regular play speed

            Model_TransitionToAnimation(m_model, AnimationIndex, TransitionTime, -1, 0.0F, 1.0F);
        }

        /// <summary>
        /// The parameters list PlaySpeed before StartAtTime, but the native call takes StartAtTime
        /// first, so they are swapped here.
        /// </summary>
        public unsafe void TransitionToAnimationPlaySpeed(int AnimationIndex, float TransitionTime, float PlaySpeed, float StartAtTime) {
            Model_TransitionToAnimation(m_model, AnimationIndex, TransitionTime, -1, StartAtTime, PlaySpeed);

        }

        public unsafe void SetAnimationWeight(int AnimationIndex, float Weighting, float TransitionTime) {
            Model_SetAnimationWeight(m_model, AnimationIndex, Weighting, TransitionTime);
        }

        public unsafe void SetAnimationSpeed(int AnimationIndex, float speed) {
            Model_set_animationSpeed(m_model, AnimationIndex, speed);
        }

        public unsafe int GetCurrentAnimation() {
            return Model_GetCurrentAnimation(m_model);
        }

        public unsafe void SetLoadingScale(float scale) {
            SetLoadingScaleStaticModel((StaticModel *)m_model, scale);
        }

        public unsafe float GetLoadingScale() {
            return GetLoadingScaleStaticModel((StaticModel *)m_model);
        }

        public unsafe float GetDuration(int AnimationIndex) {
            return Model_GetDuration(m_model, AnimationIndex);
        }

        public unsafe float GetAnimPosition(int AnimationIndex) {
            return Model_GetAnimPosition(m_model, AnimationIndex);
        }

        public unsafe void SetAnimPosition(int AnimationIndex, float position) {
            Model_SetAnimPosition(m_model, AnimationIndex, position);
        }

        public unsafe float GetRemaining(int AnimationIndex) {
            return Model_GetRemaining(m_model, AnimationIndex);
        }

        public unsafe bool IsLooping(int AnimationIndex) {
            return Model_IsLooping(m_model, AnimationIndex);
        }

        public unsafe void DrawHierarchy() {
            DrawHierarchyDynamicModel((StaticModel *)m_model);
        }

        /// <summary>
        /// A null frame makes the call do nothing.
        /// </summary>
        public unsafe void SetFrameInfluence(MModelFrame frame, MMatrix influence, float weight) {
            if (frame != null)
                StaticModel_SetFrameInfluence((StaticModel *)m_model, frame.m_modelframe, influence.m_matrix, weight);
        }

        /// <summary>
        /// Same as the overload above, with weight 1.
        /// </summary>
        public unsafe void SetFrameInfluence(MModelFrame frame, MMatrix influence) {
            if (frame != null)
                StaticModel_SetFrameInfluence((StaticModel *)m_model, frame.m_modelframe, influence.m_matrix, 1);
        }

        public unsafe bool OnlyRootFrameCulling {
            get { return m_model->m_OnlyRootFrameCulling; }
            set { m_model->m_OnlyRootFrameCulling = value; }
        }

        public MMatrix RootTransform {
            get { return m_rootTransform; }
        }

        public unsafe float LODRatio {
            get { return m_model->m_LODRatio; }
            set { m_model->m_LODRatio = value; }
        }

        public unsafe float VisibleDistanceRatio {
            get { return m_model->m_VisibleDistRatio; }
            set { m_model->m_VisibleDistRatio = value; }
        }

        /// <summary>
        /// Float on the surface but stored as int, so setting 2.9 stores 2 and the getter then
        /// returns 2.
        /// </summary>
        public unsafe float MaxNumAnimations {
            get { return m_model->m_MaxNumAnimations; }
            set { m_model->m_MaxNumAnimations = (int)value; }
        }

        public unsafe bool UpdateBBoxMeshOnly {
            get { return m_model->m_UpdateBBoxMeshOnly; }
            set { m_model->m_UpdateBBoxMeshOnly = value; }
        }

        ~MModel() {
            Dispose(false);
        }

        /// <summary>
        /// Both branches run CleanUp and then set disposed, so further calls skip the release.
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                CleanUp(true);
                disposed = true;
            } else {
                CleanUp(false);
                disposed = true;
            }
        }
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

}
