// Stand-ins for two display plug-ins: Outline (an outline effect on a model) and Greyman's
// OffScreenIndicator. Nothing is drawn here; they are empty components.
using UnityEngine;

public class Outline : MonoBehaviour { }

namespace Greyman
{
    public class OffScreenIndicator : MonoBehaviour { }
}
