/*
 * Keeps a group's roaming targetObject inside a box or sphere centred on this object. Each
 * MoveTarget call places the target at a random point, either throughout that volume or on its
 * surface. Start gives the target a SphereCollider of targetRadius so that forward rays from
 * members can hit it. Member.TestCollision reacts to such a hit by calling MoveTarget again.
 * Editor gizmos draw the range and the target area when showGizmos is set.
 */
using UnityEngine;

namespace Hierarchy
{
    public enum RangeShape
    {
        Box,
        Sphere
    }

    public enum RandomMode
    {
        Volume,
        Shell
    }

    public enum BoxShellMode
    {
        AllSides,
        NorthSouth,
        EastWest,
        TopBottom
    }

    public class Range : MonoBehaviour {

        //Range
        public RangeShape rangeShape;
        /// <summary>
        /// rangeRadius is used only in Sphere mode; rangeBox is the full box size and is halved
        /// when sampling.
        /// </summary>
        public float rangeRadius = 35.0f;
        public Vector3 rangeBox = new Vector3(25f, 25f, 25f);

        //Randomization
        public RandomMode randomMode;
        public BoxShellMode shellMode;

        //Target
        public float targetRadius = 7.0f;           //Rough area of the sphere the target can be picked from
        /// <summary>
        /// Members read this through Separation to scale their random offsets.
        /// </summary>
        public float separation = 15.0f;            //The space around target allowed for formation

        //Movement
        public GameObject targetObject;
        public bool showGizmos;


        //Private
        private SphereCollider _targetCollider;
        /// <summary>
        /// Last face chosen by RandomOnCube; the alternating shell modes flip from it, and it
        /// starts at 0.
        /// </summary>
        private int _previousShellFace = 0;


        //GETTERS & SETTERS
        public bool ShowGizmos { get { return showGizmos; } }
        public float Separation { get { return separation; } }

        //METHODS

        public void Start()
        {
            //Create the passable target object
            if (_targetCollider == null)
            {
                // The null check keeps a repeated Start call from adding a second collider.
                _targetCollider = targetObject.AddComponent<SphereCollider>();
                _targetCollider.radius = targetRadius;
            }
        }

        public void MoveTarget()
        {
            // Offsets are sampled around the origin and then added to this object's position, so
            // the range follows the group as it moves.
            Vector3 position;

            if (rangeShape == RangeShape.Box)
            {
                position = (randomMode == RandomMode.Shell) ? RandomOnCube() : RandomInsideCube();
            }
            else
            {
                position = (randomMode == RandomMode.Shell) ? RandomOnSphere() : RandomInsideSphere();
            }
            
            //apply the position to the target with reference to this object's position
            targetObject.transform.position = this.gameObject.transform.position + position;
        }

        /// <summary>
        /// Raises each component below minimum up to minimum; (3,10,0) with a minimum of 5 gives
        /// (5,10,5). Components at or above minimum are kept.
        /// </summary>
        public Vector3 CheckMinimum(Vector3 size, float minimum)
        {
            size.x = (size.x > minimum) ? size.x : minimum;
            size.y = (size.y > minimum) ? size.y : minimum;
            size.z = (size.z > minimum) ? size.z : minimum;

            return size;
        }

        public float CheckMinimum(float size, float minimum)
        {
            return (size > minimum) ? size : minimum;
        }

        //**********************************************************************************
        //PRIVATE
        //**********************************************************************************

        private Vector3 RandomOnCube()
        {
            // half is the distance from the centre to each face; with the default 25 box it is
            // 12.5 on each axis.
            Vector3 half = rangeBox * 0.5f;
            Vector3 pos;

            // Two free coordinates in -1..1 fill the face's other two axes; the fixed axis gets -1
            // or 1.
            float randomx = Random.Range(-1.0f, 1.0f);
            float randomz = Random.Range(-1.0f, 1.0f);

            //Prevents duplicate
            int face = this._previousShellFace;

            //Randomize the cube face for a new position
            switch (shellMode)
            {
                case BoxShellMode.EastWest:
                    // EastWest alternates faces 0 and 1 (-x and +x); any other previous face, such
                    // as one left by a mode change, yields 0.
                    face = (face == 0) ? 1 : 0;
                    break;
                case BoxShellMode.NorthSouth:
                    // NorthSouth alternates faces 4 and 5 (-z and +z); from the initial face 0 the
                    // first pick is 4.
                    face = (face == 4) ? 5: 4;
                    break;
                case BoxShellMode.TopBottom:
                    // TopBottom alternates faces 3 and 2 (+y and -y); from face 0 the first pick
                    // is 3.
                    face = (face == 3) ? 2 : 3;
                    break;
                default: //Mode used from the start
                    // AllSides draws any of the six faces, 0 to 5, and may repeat the last one.
                    face = Random.Range(0, 6);
                    break;
            }

            if (face == 0)
            {
                pos = new Vector3(-1f, randomx, randomz);
            }
            else if (face == 1)
            {
                pos = new Vector3(1f, randomx, randomz);
            }
            else if (face == 2)
            {
                pos = new Vector3(randomx, -1f, randomz);
            }
            else if (face == 3)
            {
                pos = new Vector3(randomx, 1f, randomz);
            }
            else if (face == 4)
            {
                pos = new Vector3(randomx, randomz, -1f);
            }
            else
            {
                pos = new Vector3(randomx, randomz, 1f);
            }

            _previousShellFace = face;    //For next use
            // Example: face 1 with randomx 0.2, randomz -0.4 and half 12.5 gives (12.5, 2.5, -5).
            return Vector3.Scale(pos, half);
        }

        private Vector3 RandomInsideCube()
        {
            Vector3 pos;
            Vector3 half = rangeBox * 0.5f;

            // Each axis is uniform, so points fill the whole box evenly.
            pos.x = Random.Range(-half.x, half.x);
            pos.y = Random.Range(-half.y, half.y);
            pos.z = Random.Range(-half.z, half.z);

            return pos;
        }

        private Vector3 RandomOnSphere()
        {
            // Always exactly rangeRadius from the centre.
            return Random.onUnitSphere * rangeRadius;
        }

        private Vector3 RandomInsideSphere()
        {
            // Anywhere from the centre out to rangeRadius.
            return Random.insideUnitSphere * rangeRadius;
        }

        void OnDrawGizmos()
        {
            if (showGizmos == false)
            {
                return;
            }

            // Translucent grey for the always-on view; OnDrawGizmosSelected redraws in red and
            // magenta while the object is selected.
            Gizmos.color = new Color(0.6f, 0.6f, 0.6f, 0.4f);

            if (rangeShape == RangeShape.Box)
            {
                Gizmos.DrawWireCube(gameObject.transform.position, rangeBox);
            }
            else
            {
                Gizmos.DrawWireSphere(gameObject.transform.position, rangeRadius);
            }

            // targetObject must be assigned even in the editor for this to draw.
            Gizmos.DrawWireSphere(targetObject.transform.position, targetRadius);
        }

        void OnDrawGizmosSelected()
        {
            if (showGizmos == false)
            {
                return;
            }

            Gizmos.color = Color.red;

            if (rangeShape == RangeShape.Box)
            {
                Gizmos.DrawWireCube(gameObject.transform.position, rangeBox);
            }
            else
            {
                Gizmos.DrawWireSphere(gameObject.transform.position, rangeRadius);
            }

            Gizmos.color = Color.magenta;
            Gizmos.DrawWireSphere(targetObject.transform.position, targetRadius);
        }
    }
}
