// Stand-in for NGUI's TweenPosition: only the type, as nothing calls more of it.
public class TweenPosition : UITweener
{
}
