using UnityEngine;

namespace TorsaRo
{
    /// <summary>
    /// Holds no behavior yet; its Start and Update are empty.
    /// </summary>
    public class TournamentView : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
