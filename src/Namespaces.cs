// The game's own namespaces that scripts name in using directives but take nothing from.
namespace App.Shared { }
namespace Cheat.Event { }
namespace DecorationSpace { }
namespace Farm.Contract { }
namespace GameCore { }
namespace GameFarm2DCommon { }
namespace PAH.DMS { }
