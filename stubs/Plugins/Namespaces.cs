// Stands in for the namespaces of plug-ins that the scripts name in using directives but use nothing from.
namespace BestHTTP.JSON { }
namespace DG.Tweening { }
namespace ExitGames.Client.Photon { }
namespace Farm_ZaloSDKPackage { }
namespace I2.Loc { }
namespace MiniJSON { }
namespace Prime31 { }
namespace Sfs2X.Entities.Variables { }
namespace SmartLocalization { }
namespace Spine.Unity { }
namespace TinyTeam.Animation { }
