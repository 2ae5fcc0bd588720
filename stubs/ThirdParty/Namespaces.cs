// Stand-ins for namespaces of outside packages that the game's scripts import and take nothing
// from (Unity's template project, scene, AeLa, Ricimi, Kino, MadUtil): just enough that `using` compiles.
namespace UnityTemplateProjects { internal static class Placeholder { } }
namespace scene { internal static class Placeholder { } }
namespace AeLa { internal static class Placeholder { } }
namespace Ricimi { internal static class Placeholder { } }
namespace Kino { internal static class Placeholder { } }
namespace MadUtil { internal static class Placeholder { } }
