// Stands in for a 2D sprite toolkit plug-in's sliced sprite: a sprite stretched to its scale with fixed borders.
public class tk2dSlicedSprite : tk2dBaseSprite
{
}
