/*
 * Checks that movement helpers place an object on the road using its collider's scaled size and
 * centre, and that an object with no collider keeps its height. After the road is destroyed, a
 * frame no longer moves the box, so a height set by hand stays.
 */
using ParkingGame;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class MovementHelperTests : HostTest
    {
        [Fact]
        public void ColliderHelpersSitOnTheRoadByTheirColliderAndKeepTheirHeightWithoutOne()
        {
            GameObject road = null, box = null, sphere = null, bare = null;
            Host.Build(() =>
            {
                road = new GameObject("Road", typeof(Road));
                road.transform.position = new Vector3(0f, 2f, 0f);

                box = new GameObject("Box", typeof(BoxCollider), typeof(ColliderMovementHelper));
                box.transform.position = new Vector3(5f, 10f, 0f);
                box.transform.localScale = new Vector3(1f, 1.5f, 1f);
                box.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
                box.GetComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);

                sphere = new GameObject("Sphere", typeof(SphereCollider), typeof(ColliderSphereMovementHelper));
                sphere.transform.localScale = new Vector3(1f, 2f, 1f);
                sphere.GetComponent<SphereCollider>().radius = 1f;

                bare = new GameObject("NoCollider", typeof(ColliderMovementHelper));
                bare.transform.position = new Vector3(0f, 7f, 0f);
            });
            // A frame runs after Build so the helpers place the objects before the positions are
            // read.
            Host.Frame();

            // Road 2, plus half the box height 2 scaled by 1.5, less the center 0.5.
            Assert.Equal(new Vector3(5f, 3f, 0f), box.transform.position);
            // Road 2, plus the radius 1 scaled by 2: the sphere rests on the road.
            Assert.Equal(4f, sphere.transform.position.y, 5);
            Assert.Equal(7f, bare.transform.position.y);

            // Once the road is gone a frame runs, and the box is then moved by hand to y 8. The
            // next frame must leave that height in place.
            Object.Destroy(road);
            Host.Frame();
            box.transform.position = new Vector3(5f, 8f, 0f);
            Host.Frame();
            Assert.Equal(8f, box.transform.position.y);
        }
    }
}
