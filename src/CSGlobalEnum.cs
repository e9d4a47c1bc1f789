/*
 * Holds the module IDs used to pick screens. PURCHASE_MODULE and LOADING_MODULE continue the count
 * as 14 and 15, and MODULE_MAX is 16.
 */
using UnityEngine;

public class CSGlobalEnum : MonoBehaviour{
	public enum MODULE_TYPE
	{
		NONE_MODULE = 0,
		SHOW_LOGO_MODULE = 1,
		MAIN_MENU_MODULE = 2,
		ROLE_MODULE = 3,
		SLOT_MODULE = 4,
		WEAPON_MODULE = 5,
		ITEM_MODULE = 6,
		GOGAME_MODULE = 7,
		LOADGAME_MODULE = 8,
		GAME_MODULE = 9,
		LOGIN_MODULE = 10,
		RANK_MODULE = 11,
		MISSION_MODULE = 12,
		STORE_MODULE = 13,
		PURCHASE_MODULE,
		LOADING_MODULE,

		MODULE_MAX,
	}
}
