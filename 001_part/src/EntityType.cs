/// <summary>
/// Kind of an entity, given to FEntityEngine.addEntity.
/// </summary>
public enum EntityType
{
	UiElement,
	Coin,
	GenericGameItem,
	SurfaceItem,
	Ufo,
	BatterRabbid,
	FlyerRabbid,
	TitleScreenRabbid,
}
