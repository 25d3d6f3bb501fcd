using UnityEngine;

namespace LorvaTor
{
    /// <summary>
    /// String variable.
    /// </summary>
    [CreateAssetMenu(menuName = "Variables/String")]
    public class StringVariable : GenericVariable<string>
    {
    }
}
