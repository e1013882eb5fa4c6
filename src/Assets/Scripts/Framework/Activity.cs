using Selbenix.Framework.Interface;
using UnityEngine;

namespace Selbenix.Framework {

    /// <summary>
    /// This is an abstract Class representing an activity
    /// Every activity must inherit from this abstract class to be able to run
    /// </summary>
    public abstract class Activity : MonoBehaviour
    {
    }
}
