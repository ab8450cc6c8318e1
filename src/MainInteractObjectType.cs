/*
 * Kind of object an attack or explosion hits, told from the object's name (InteractHandlerMananger.GetObjectType).
 */
public enum MainInteractObjectType
{
	OTHER,
	PEOPLE,
	ENEMY,
	BULL,
	FIGHTBULL,
	CAR,
	GASBUCKET,
	BOMB,
	BARN
}
