// Stand-in for NGUI 2's UIFilledSprite: a UISprite, whose fillAmount it uses.
public class UIFilledSprite : UISprite
{
}
