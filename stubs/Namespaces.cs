/*
 * Namespaces of outside libraries that src names in using directives but takes no types from
 * (the spline library's Components, a calendar library, Unity's networking). An empty declaration is enough for a using.
 */
namespace BansheeGz.BGSpline.Components { }

namespace KCalendar { }

namespace UnityEngine.Networking { }
