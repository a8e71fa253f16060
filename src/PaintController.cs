/*
 * Holds the color catalog, the wall and floor color chosen for each of four rooms, and each room's
 * wall material. A card calls UpdateColorID to store a choice, then UpdateCards to re-tint the
 * material and mark which wall card is in use. Start runs UpdateCards for all four rooms, so the
 * serialized IDs show at launch. Color IDs are 1-based: ID n maps to WallColors[n-1].
 */
using System;
using UnityEngine;

namespace Game
{
	[Serializable]
	public class ColorStruct
	{
		public int ID;
		public RatingStarLevel ratingLevelToUnlock;
		public int paintPrice;
		public Color32 PaintColor;
		public bool isActivated;
		public ColorCardHook.PainterType painterType;
		
		[Space]
		public ColorCardHook ColorCardHook;
	}
	
	public class PaintController : MonoBehaviour
	{
		/// <summary>
		/// Set in Awake. Cards read it in OnEnable, so it must be assigned before any card is
		/// enabled.
		/// </summary>
		public static PaintController Instance;
		
		public ColorStruct[] WallColors;
		public ColorStruct[] FloorColors;

		public Material WareHouseMaterial;
		/// <summary>
		/// These room IDs are 1-based color IDs. A value of 0 would index WallColors[-1] in
		/// UpdateCards and throw.
		/// </summary>
		public int WarehouseWallID;
		public int WarehouseFloorID;
		
		public Material MainRoomMaterial;
		public int MainRoomWallID;
		public int MainRoomFloorID;
		
		public Material LeftRoomMaterial;
		public int LeftRoomWallID;
		public int LeftRoomFloorID;
		
		public Material RightRoomMaterial;
		public int RightRoomWallID;
		public int RightRoomFloorID;

		private void Awake()
		{
			Instance = this;
		}

		private void Start()
		{
			UpdateColors();
		}

		/// <summary>
		/// Each call rewrites IsActivated on every card, so after these calls only the card
		/// matching RightRoomWallID stays marked.
		/// </summary>
		public void UpdateColors()
		{
			UpdateCards(ShopPainterApp.RoomType.Warehouse);
			UpdateCards(ShopPainterApp.RoomType.MainRoom);
			UpdateCards(ShopPainterApp.RoomType.LeftRoom);
			UpdateCards(ShopPainterApp.RoomType.RightRoom);
		}

		public void UpdateCards(ShopPainterApp.RoomType roomType)
		{
			switch (roomType)
			{
				case ShopPainterApp.RoomType.Warehouse:
					foreach (var wallColor in WallColors)
					{
						// Only the card whose ID equals the room's wall ID is marked, and all the
						// others are cleared. Duplicate IDs would mark several cards.
						wallColor.ColorCardHook.IsActivated = wallColor.ID == WarehouseWallID;
					}
					WareHouseMaterial.color = WallColors[WarehouseWallID-1].PaintColor;
					break;
					
				case ShopPainterApp.RoomType.MainRoom:
					foreach (var wallColor in WallColors)
					{
						wallColor.ColorCardHook.IsActivated = wallColor.ID == MainRoomWallID;
					}
					MainRoomMaterial.color = WallColors[MainRoomWallID-1].PaintColor;
					break;
				
				case ShopPainterApp.RoomType.LeftRoom:
					foreach (var wallColor in WallColors)
					{
						wallColor.ColorCardHook.IsActivated = wallColor.ID == LeftRoomWallID;
					}
					LeftRoomMaterial.color = WallColors[LeftRoomWallID-1].PaintColor;
					break;
				
				case ShopPainterApp.RoomType.RightRoom:
					foreach (var wallColor in WallColors)
					{
						wallColor.ColorCardHook.IsActivated = wallColor.ID == RightRoomWallID;
					}
					RightRoomMaterial.color = WallColors[RightRoomWallID-1].PaintColor;
					break;
			}
		}

		/// <summary>
		/// A wallOrFloorID of 0 writes the wall ID; any other value, including 1 for Floor, writes
		/// the floor ID. A room type not handled by the switch changes nothing.
		/// </summary>
		public void UpdateColorID(ShopPainterApp.RoomType roomType, int wallOrFloorID, int colorID)
		{
			switch (roomType)
			{
				case ShopPainterApp.RoomType.Warehouse:
					if (wallOrFloorID == 0)
						WarehouseWallID = colorID;
					else
						WarehouseFloorID = colorID;
					break;
					
				case ShopPainterApp.RoomType.MainRoom:
					if (wallOrFloorID == 0)
						MainRoomWallID = colorID;
					else
						MainRoomFloorID = colorID;
					break;
				
				case ShopPainterApp.RoomType.LeftRoom:
					if (wallOrFloorID == 0)
						LeftRoomWallID = colorID;
					else
						LeftRoomFloorID = colorID;
					break;
				
				case ShopPainterApp.RoomType.RightRoom:
					if (wallOrFloorID == 0)
						RightRoomWallID = colorID;
					else
						RightRoomFloorID = colorID;
					break;
			}
		}
	}
}
