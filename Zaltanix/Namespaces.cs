// Namespaces that other files import but that hold none of the types they use.
namespace Zaltanix.Frameworks.Settings
{
}
namespace zaltanix.characters { }
namespace zaltanix.records { }
namespace Zaltanix.Core.UI.Utils { }
namespace Zaltanix.Frameworks.DI { }
namespace Zaltanix.Core.Game.Analytics { }
namespace Zaltanix.Core.Game.Base.Model.Components { }
namespace Zaltanix.Core.Game.Base.Model.Rooms { }
namespace Zaltanix.Core.Game.Base.Model.User { }
namespace Zaltanix.Core.Game.Enums { }
namespace zaltanix.events { }
namespace zaltanix.core.game.analytics { }
namespace zaltanix.core.game.funnel { }
namespace zaltanix.core.game.warehouses { }
namespace zaltanix.coreserver.calls.inapp.sales { }
namespace zaltanix.config.model { }
namespace zaltanix.config.provider { }
namespace zaltanix.core.model.user { }
namespace zaltanix.mvc { }
namespace zaltanix.core.game.guis.usergui { }
namespace zaltanix.util { }
namespace zaltanix.corebase.connect.events { }
namespace zaltanix.corebase.coreclient { }
namespace zaltanix.core.game.controllers { }
namespace zaltanix.corebase.session { }
namespace Zaltanix.Core.Systems.Localization { }
namespace Zaltanix.Core.Model.Constructors { }
namespace Zaltanix.Frameworks.Utils { }
namespace zaltanix.lib.register { }
namespace zaltanix.vfx { }
namespace zaltanix.activities { }
namespace UI { }
namespace UnityEngine.Rendering { }
namespace UnityEngine.UI.Extensions { }
