/*
 * Base for level objects marked PROP_TILE_MODIFIER on Awake; subclasses change a list of world
 * tiles.
 */
using UnityEngine;
using System.Collections;

public abstract class CM_TileModifier : CM_LevelObject {

	public override void Awake ()
	{
		base.Awake ();
		AddProperty(Property.PROP_TILE_MODIFIER);
	}
	
	// Applies the modificator
	public abstract void ApplyModificator(ArrayList i_worldtile);
}
