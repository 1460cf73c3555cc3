// Stand-ins for the Unity assets (placeholder).
namespace Plugins { }
