// Stand-in: empty namespaces of outside packages (FullSerializer, Easy Save 3's ES3Types, Unity Analytics)
// that the scripts only import with `using`; nothing in them is called.
namespace FullSerializer { }
namespace ES3Types { }
namespace UnityEngine.Analytics { }
