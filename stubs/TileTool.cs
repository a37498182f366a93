// Stand-in for the TileTool editor plug-in: FrameworkInit imports the namespace but uses nothing from it.
// A namespace only exists in a referenced assembly through a type, hence the empty marker class.
namespace TileTool { internal static class Namespace { } }
