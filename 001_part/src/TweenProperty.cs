/// <summary>
/// Which visual attribute a tween animates, including combined rotation and scale variants.
/// </summary>
public enum TweenProperty {
	position,
	scale,
	child_rot,
	rgb,
	alpha,
	child_scale,
	local_rot,
	child_and_local_rot,
	child_and_local_scale,
}
