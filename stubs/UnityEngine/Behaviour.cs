// Stand-in for UnityEngine.Behaviour: a component that can be enabled or disabled.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set { if (on == value) return; on = value; Engine.EnabledChanged(this); }
        }
        public bool isActiveAndEnabled => on && !destroyed && go.activeInHierarchy;
    }
}
