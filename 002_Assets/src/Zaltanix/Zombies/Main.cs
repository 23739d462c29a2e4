using DoozyUI;
using UnityEngine;
using Zaltanix.Zombies.Installers;
using Zaltanix.Zombies.UI.Menus;
using zaltanix.inapp;
using zaltanix.injection;
using zaltanix.input;
using zaltanix.taskmanager;
using Zenject;

namespace Zaltanix.Zombies
{
    // What the main scene holds: the contexts and their installers, the scene objects and the startup tasks.
    public class Main : MonoBehaviour
    {
        private Transform _scene;

        private void Awake()
        {
            if (!ProjectContext.HasInstance)
                ProjectContext.Instance.Installers.Add(ProjectContext.Instance.gameObject.AddComponent<ProjectInstaller>());

            var scene = new GameObject("Scene");
            scene.SetActive(false);
            _scene = scene.transform;

            var context = Add<SceneContext>("SceneContext");
            context.Installers.Add(Add<GameInstaller>("GameInstaller"));
            var eventSystem = Add<DIEventSystemInstaller>("EventSystem");
            eventSystem.inputModule = eventSystem.gameObject.AddComponent<FilteredInputModule>();
            context.Installers.Add(eventSystem);

            CreateMenus();

            var tasks = Add<TaskManager>("Tasks");
            tasks.tasks.Add(Add<TaskSetSceneContext>("TaskSetSceneContext"));
            tasks.tasks.Add(Add<TaskInitNativeInApps>("TaskInitNativeInApps"));
            ((TaskSetSceneContext)tasks.tasks[0]).sceneContext = context;

            scene.SetActive(true);
        }

        private void CreateMenus()
        {
            var confirmation = AddMenu<ConfirmationPopup>("UI_ConfirmationPopup");
            var element = confirmation.GetComponent<UIElement>();
            element.OnInAnimationsStart.AddListener(confirmation.OnInAnimationStart);
            element.OnOutAnimationsStart.AddListener(confirmation.OnOutAnimationStart);
            confirmation.AcceptButton.onClick.AddListener(confirmation.OnAcceptButtonClick);
        }

        private T AddMenu<T>(string elementName) where T : Menu
        {
            var go = new GameObject(elementName, typeof(RectTransform));
            go.transform.SetParent(_scene, false);
            go.AddComponent<UIElement>().elementName = elementName;
            return go.AddComponent<T>();
        }

        private T Add<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(_scene, false);
            return go.AddComponent<T>();
        }
    }
}
