/*
 * Component whose Start is empty, so it adds no behaviour.
 */
using UnityEngine;

namespace School
{
    public class Observer : MonoBehaviour
    {
        void Start()
        {

        }
    }
}
