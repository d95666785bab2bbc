/*
 * Panel for joining an adventure hosted by another player on the local network. Show starts the
 * broadcast listener and subscribes BroadcastReceived. Each broadcast stores the sender's address
 * and enables the join button for a short window, and Hide or Back stop listening again. Joining
 * hides the panel during a transition, starts the network client with the last address and shows
 * the connecting panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace Adventure
{
    public class Adventure_CreateJoin : AdventurePanel
    {

        public AdventureController adventureController;
        public Adventure_WordSelect wordSelect;
        public Panel_Conectando panelConectando;
         
        /// <summary>
        /// Address of the most recent broadcast, which JoinToAdventure connects to.
        /// </summary>
        public string lastFromAddress;

        public Button buttonJoin;
        public Animator animButtonJoin;

        public UnityEngine.Events.UnityEvent EventOnEnable;
        public UnityEngine.Events.UnityEvent EventOnDisable;

        /// <summary>
        /// Mirrors the join button's enabled state so AventuraCreada reacts only to changes.
        /// </summary>
        private bool aventuraCreada;
        

        void Awake()
        {
            // Starting as true makes the first AventuraCreada(false) from Show actually run and
            // disable the button.
            aventuraCreada = true;
        }

        public override void Init(bool show)
        {
            base.Init(show);

            if (show)
            {
                Show();
            }
        }

        /// <summary>
        /// Acts only when the requested state differs from the current one, so the animator, events
        /// and button are not set again on repeated calls.
        /// </summary>
        public void AventuraCreada(bool creada)
        {
            if (creada)
            {
                if (!aventuraCreada)
                {
                    aventuraCreada = true;

                    animButtonJoin.SetBool("enable", true);
                    if (EventOnEnable != null)
                    {
                        EventOnEnable.Invoke();
                    }

                    buttonJoin.interactable = true;
                }
            }
            else
            {
                if(aventuraCreada)
                {
                    aventuraCreada = false;

                    animButtonJoin.SetBool("enable", false);
                    if (EventOnDisable != null)
                    {
                        EventOnDisable.Invoke();
                    }

                    buttonJoin.interactable = false;
                }
            }
        }

        public override void Show()
        {
            base.Show();
            
            AventuraCreada(false);

            RegistrerDelegate(true);
            
        }

        public override void Hide()
        {
            base.Hide();

            AventuraCreada(false);

            RegistrerDelegate(false);
        }

        void RegistrerDelegate(bool register)
        {
            if (register)
            {
                
                // The listener coroutines run on adventureController, not on this panel, so
                // StopAllCoroutines here does not stop them.
                adventureController.StartCoroutine(NetDiscovery.instance.CLIENT_initListener_Broadcast());

                NetDiscovery.instance.eventReceivedBroadcast += BroadcastReceived;
            }
            else
            {
                adventureController.StartCoroutine(NetDiscovery.instance.stopBroadcast());
                NetDiscovery.instance.eventReceivedBroadcast -= BroadcastReceived;
            }
        }

        public void BroadcastReceived(string fromAddress, string[] data)
        {
            lastFromAddress = fromAddress;

            // Restarting the coroutine on each broadcast extends the window, so the button stays
            // enabled while broadcasts keep arriving.
            StopAllCoroutines();
            StartCoroutine(EnableButtonJoin());
        }

        IEnumerator EnableButtonJoin() 
        {
            AventuraCreada(true);

            // Real-time wait, unaffected by Time.timeScale. Without a new broadcast within 1.1
            // seconds, the button is disabled again.
            yield return new WaitForSecondsRealtime(1.1f);

            AventuraCreada(false);
        }
        
        public override void Back() 
        {
            // Stops listening before leaving, because Hide is not called on this path.
            RegistrerDelegate(false);
            FindObjectOfType<Transicion_Panel>().Show(() =>
            {
                ActionNetManager.DestroyLobby();
                SceneManager.LoadScene("ScenaPrincipal");
            }, 0.5f, 0f);

        }

        public void GoWordSelect()
        {
            FindObjectOfType<Transicion_Panel>().Show(()=>
            {
                Hide();
                wordSelect.gameObject.SetActive(true);
            });
        }

        public void JoinToAdventure()
        {
            connectClient(lastFromAddress);
        }

        public void connectClient(string ipAddress)
        {
            FindObjectOfType<Transicion_Panel>().Show(()=>
            {
                Hide();
                ActionNetManager.instance.ClientStart(ipAddress);
                panelConectando.Mostrar();
            }, 1f);

        }

    }
}
