/*
 * A Unity component whose Start and Update hooks are called by the engine but contain no code.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MITEVEX.App.CommonUI
{
    public class SWCommonButtonState : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {

        }
    }
}
