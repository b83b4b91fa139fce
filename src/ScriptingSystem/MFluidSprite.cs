/*
 * Script-side view of a borrowed native fluid sprite struct.
 */
namespace ScriptingSystem
{
    public class MFluidSprite
    {
        internal unsafe FluidSprite* m_FluidSprite;
        internal unsafe MFluidSprite(FluidSprite* m_FluidSprite)
        {
            this.m_FluidSprite = m_FluidSprite;
        }

        public unsafe bool SpriteSort
        {
            get { return m_FluidSprite->spriteSort; }
            set { m_FluidSprite->spriteSort = value; }
        }
        public unsafe bool SpriteRefract
        {
            get { return m_FluidSprite->spriteRefract; }
            set { m_FluidSprite->spriteRefract = value; }
        }

        public unsafe MFluidSpriteLayer GetFluidSpriteLayer(int index)
        {
            // Steps index layers past the start of the inline spriteLayers array, e.g. index 2 is
            // base + 2 * sizeof(FluidSpriteLayer); index is unchecked, so keep it in range.
            return new MFluidSpriteLayer((FluidSpriteLayer*)((byte*)&m_FluidSprite->spriteLayers + sizeof(FluidSpriteLayer) * index));
        }
    }
}
