using System.IO;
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
    // What the main scene holds: the contexts and their installers, the scene objects, the prefabs and the startup tasks.
    public class Main : MonoBehaviour
    {
        private Transform _scene;
        private Transform _prefabs;

        private void Awake()
        {
            if (!ProjectContext.HasInstance)
                ProjectContext.Instance.Installers.Add(ProjectContext.Instance.gameObject.AddComponent<ProjectInstaller>());

            var scene = new GameObject("Scene");
            scene.SetActive(false);
            _scene = scene.transform;
            _prefabs = Add<Transform>("Prefabs");
            _prefabs.gameObject.SetActive(false);

            var context = Add<SceneContext>("SceneContext");
            context.Installers.Add(Add<GameInstaller>("GameInstaller"));
            context.Installers.Add(Add<CombatInstaller>("CombatInstaller"));
            context.Installers.Add(Add<RoomsInstaller>("RoomsInstaller"));
            context.Installers.Add(Add<BaseCampInstaller>("BaseCampInstaller"));
            context.Installers.Add(Add<MenusInstaller>("MenusInstaller"));
            var eventSystem = Add<DIEventSystemInstaller>("EventSystem");
            eventSystem.inputModule = eventSystem.gameObject.AddComponent<FilteredInputModule>();
            context.Installers.Add(eventSystem);

            CreateCombat();
            CreateBaseCamp();
            CreateMenus();

            var tasks = Add<TaskManager>("Tasks");
            tasks.tasks.Add(Add<TaskSetSceneContext>("TaskSetSceneContext"));
            tasks.tasks.Add(Add<TaskInitNativeInApps>("TaskInitNativeInApps"));
            ((TaskSetSceneContext)tasks.tasks[0]).sceneContext = context;

            scene.SetActive(true);
        }

        private void CreateCombat()
        {
        }

        private void CreateBaseCamp()
        {
        }

        private void CreateMenus()
        {
            var confirmation = AddMenu<ConfirmationPopup>("UI_ConfirmationPopup");
            var element = confirmation.GetComponent<UIElement>();
            element.OnInAnimationsStart.AddListener(confirmation.OnInAnimationStart);
            element.OnOutAnimationsStart.AddListener(confirmation.OnOutAnimationStart);
            confirmation.AcceptButton.onClick.AddListener(confirmation.OnAcceptButtonClick);
        }

        public static TextAsset LoadText(string fileName)
        {
            using (var reader = new StreamReader(typeof(Main).Assembly.GetManifestResourceStream(fileName)))
                return new TextAsset(reader.ReadToEnd()) { name = Path.GetFileNameWithoutExtension(fileName) };
        }

        private T AddMenu<T>(string elementName) where T : Menu
        {
            var go = new GameObject(elementName, typeof(RectTransform));
            go.transform.SetParent(_scene, false);
            go.AddComponent<UIElement>().elementName = elementName;
            return go.AddComponent<T>();
        }

        private T Prefab<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(_prefabs, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        private T Add<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(_scene, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }
    }
}
