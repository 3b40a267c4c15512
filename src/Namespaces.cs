// Namespaces the scripts import whose types none of them uses.
namespace ADWrapper { }
namespace BSKUI { }
namespace Config { }
namespace Game { }
namespace DorneTra.Ads { }
namespace GiftFireHoseNetwork.Utils { }
namespace PRIROLIONative { }
namespace Torvevio.Addtions { }
namespace Torvevio.Billing.Purchase { }
