// Stands in for NGUI's UISlicedSprite: a nine-sliced sprite, here the same as a plain sprite.
public class UISlicedSprite : UISprite
{
}
