// Stands in for a 2D sprite toolkit plug-in's plain sprite.
public class tk2dSprite : tk2dBaseSprite
{
}
