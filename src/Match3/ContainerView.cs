/*
 * Shows or hides the drop's GameObject through the paired controller. When the model has a drop,
 * it is hidden if any obstacle has hideDrop set and shown otherwise. SetModel must run first, and
 * a container without a drop is left as it is.
 */
using UnityEngine;

namespace Match3
{
    public class ContainerView : MonoBehaviour
    {
        public ContainerModel model;
        
        public ContainerController controller;

        public void SetModel(ContainerModel model, ContainerController controller)
        {
            this.model = model;
            this.controller = controller;
        }

        public void UpdateView()
        {
            if (model.HasDrop ())
            {
                if (model.HasObstacle ())
                {
                    foreach (var obstacleModel in model.obstacles)
                    {
                        if (obstacleModel.hideDrop)
                        {
                            controller.dropController.gameObject.SetActive (false);
                            return;
                        }
                    }
                }
                controller.dropController.gameObject.SetActive (true);
            }
        }
    }
}
