// Stand-in for NGUI's TweenRotation: only the type, as nothing calls more of it.
public class TweenRotation : UITweener
{
}
