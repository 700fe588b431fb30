/*
 * Product ids for plant harvests; each product shares its number with the Plant constant of the
 * same name, for example PLANT_PRODUCT_ROSE and ROSE are both 8.
 */
namespace Defines {
	public class PlantProduct {
		public const int INVALID_ID				= 0;
		/// <summary>
		/// Here TYPE_FLOWER is 0 and TYPE_VEGETABLE is 1, whereas PlantType uses 2 and 1, so a type
		/// from one class cannot be compared with the other.
		/// </summary>
		public const int TYPE_FLOWER			= 0;
		public const int TYPE_VEGETABLE			= 1;

		public const int PLANT_PRODUCT_INVALID	= 0;
		public const int PLANT_PRODUCT_SUNFLOWER	= 1;  
		public const int PLANT_PRODUCT_LILY			= 2;
		public const int PLANT_PRODUCT_CARROT		= 3;  
		public const int PLANT_PRODUCT_DANDELION	= 4;
		public const int PLANT_PRODUCT_TULIP		= 5;  
		public const int PLANT_PRODUCT_EGGPLANT		= 6; 
		public const int PLANT_PRODUCT_LILY_VALLEY	= 7;
		public const int PLANT_PRODUCT_ROSE			= 8;
		public const int PLANT_PRODUCT_CACTUS		= 9;  
		public const int PLANT_PRODUCT_DAISY		= 10;  
		/// <summary>
		/// The cherry and apricot blossom products use the Plant values 204 and 203, not the
		/// LEGACY_ values 11 and 13, so no product id is 11 or 13.
		/// </summary>
		public const int PLANT_PRODUCT_CHERRY_BLOSSOM	= 204;
		public const int PLANT_PRODUCT_TOMATO		= 12;  
		public const int PLANT_PRODUCT_APRICOT_BLOSSOM	= 203;
		public const int PLANT_PRODUCT_LOTUS		= 14;  
		public const int PLANT_PRODUCT_CORN			= 15;  
		public const int PLANT_PRODUCT_LILAC		= 16;  
		public const int PLANT_PRODUCT_PEONY		= 17;
		public const int PLANT_PRODUCT_PANSY		= 18; 
		public const int PLANT_PRODUCT_PUMPKIN		= 19;  
		public const int PLANT_PRODUCT_TURNIP		= 23; 
		public const int PLANT_PRODUCT_MIMOSA_PUDICA = 20;
		public const int PLANT_PRODUCT_FORGETMENOT  = 21;
		public const int PLANT_PRODUCT_CARNATION    = 22;
		public const int PLANT_PRODUCT_ONION    	= 24;

		/// <summary>
		/// The blocks 100–109 and 200–202 follow the Plant ids one for one.
		/// </summary>
		public const int PLANT_PRODUCT_LIGHT		= 100;  
		public const int PLANT_PRODUCT_LUMOROSE		= 101;
		public const int PLANT_PRODUCT_BUTTERFLY	= 102; 
		public const int PLANT_PRODUCT_CAT			= 103;  
		public const int PLANT_PRODUCT_SPHERE		= 104;
		public const int PLANT_PRODUCT_DINOEGG		= 105;  
		public const int PLANT_PRODUCT_BULB			= 106;  
		public const int PLANT_PRODUCT_JELLYBEAN	= 107;  
		public const int PLANT_PRODUCT_DEW			= 108; 
		public const int PLANT_PRODUCT_STAR			= 109;  
		
		public const int PLANT_PRODUCT_MOSS_ROSE	= 200;
		public const int PLANT_PRODUCT_ROSEMALLOW	= 201;
		public const int PLANT_PRODUCT_QUEEN_NIGHT_CACTUS	= 202;
	}
}
