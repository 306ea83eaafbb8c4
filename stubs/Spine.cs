// Stand-in for the Spine skeleton animation runtime: a playable handle component whose skeleton
// has an alpha.
using UnityEngine;

namespace Spine
{
    public class Skeleton
    {
        public float A = 1;
    }
}

namespace Spine.Unity.Playables
{
    public class SpinePlayableHandleBase : MonoBehaviour
    {
        Skeleton mSkeleton = new Skeleton();

        public Skeleton Skeleton
        {
            get { return mSkeleton; }
        }
    }
}
