// Stand-in for eageramoeba.Lasers (outside SDK, a laser line renderer): the laser only draws, so here it
// is the on/off switch onM that the launcher flips.
using UnityEngine;

namespace eageramoeba.Lasers
{
	public class laser : MonoBehaviour
	{
		public bool onM;
	}
}
