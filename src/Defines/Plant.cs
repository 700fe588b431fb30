/*
 * Plant ids in three blocks: 1–24 for ordinary plants, then 100–109 and 200–204; PlantProduct
 * reuses the same numbers for the matching products.
 */
namespace Defines {
	public class Plant {
		/// <summary>
		/// INVALID_ID, INVALID and PLANT_INVALID are three names for 0, and any of them matches an
		/// unset int.
		/// </summary>
		public const int INVALID_ID 		= 0;
		public const int INVALID 			= 0;

		public const int PLANT_INVALID  		= 0;
		public const int SUNFLOWER 				= 1;
		public const int LILY 					= 2;
		public const int CARROT 				= 3;
		public const int DANDELION 				= 4;
		public const int TULIP 					= 5;
		public const int EGGPLANT 				= 6;
		public const int LILY_VALLEY 			= 7;
		public const int ROSE 					= 8;
		public const int CACTUS 				= 9;
		public const int DAISY 					= 10;
		/// <summary>
		/// The LEGACY_ entries keep 11 and 13, while the current APRICOT_BLOSSOM and CHERRY_BLOSSOM
		/// take 203 and 204 further down.
		/// </summary>
		public const int LEGACY_CHERRY_BLOSSOM	= 11;
		public const int TOMATO 				= 12;
		public const int LEGACY_APRICOT_BLOSSOM	= 13;
		public const int LOTUS 					= 14;
		public const int CORN 					= 15;
		public const int LILAC 					= 16;
		public const int PEONY 					= 17;
		public const int PANSY 					= 18;
		public const int PUMPKIN 				= 19;
		/// <summary>
		/// TURNIP is 23 but is written before 20–22; the 1–24 block still has no gaps and no
		/// duplicates.
		/// </summary>
		public const int TURNIP					= 23;
		public const int MIMOSA_PUDICA          = 20;
		public const int FORGETMENOT            = 21;
		public const int CARNATION              = 22;
		public const int ONION                 	= 24;

		public const int LIGHT 					= 100;
		public const int LUMOROSE 				= 101;
		public const int BUTTERFLY 				= 102;
		public const int CAT 					= 103;
		public const int SPHERE 				= 104;
		public const int DINOEGG 				= 105;
		public const int BULB 					= 106;
		public const int JELLYBEAN 				= 107;
		public const int DEW 					= 108;
		public const int STAR 					= 109;
		
		public const int MOSS_ROSE 				= 200;
		public const int ROSEMALLOW 			= 201;
		public const int QUEEN_NIGHT_CACTUS		= 202;
		public const int APRICOT_BLOSSOM		= 203;
		public const int CHERRY_BLOSSOM			= 204;
	}
}
