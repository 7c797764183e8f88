/// <summary>
/// Easing curves a tween can use, with implicit values 0 to 9, so the default is linear.
/// </summary>
public enum TweenStyle{
    linear,
    in_out_quad,
    in_quad,
    out_quad,
	in_out_cubic,
	out_bounce,
	ease_in_back,
	ease_out_back,
	ease_in_out_back,
	out_elastic,
}
