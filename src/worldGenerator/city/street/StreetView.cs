using UnityEngine;

namespace worldGenerator.city.street
{
    /// <summary>
    /// A scene object for one street. init reparents the views of the buildings already in the
    /// street, so buildings added later are not moved.
    /// </summary>
    public class StreetView: MonoBehaviour
    {
        private Street _street;


        public void init(Street street)
        {
            _street = street;
            foreach (var building in street.buildings)
            {
                building.view.transform.SetParent(gameObject.transform);
            }
        }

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
