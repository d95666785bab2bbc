/*
 * Central touch dispatcher. Agents register through AddList, which keeps them ordered by
 * descending prioridad. Each Update, unless touch is disabled, collects device touches plus a
 * synthetic touch for the left mouse button. It first advances the agents that already hold a
 * finger, then hands each newly begun touch to the highest-priority agent its ray hits. Once
 * HeroContend exists, the controller subscribes to the end-of-game event; when that event fires,
 * it disables touch and ends any pressed agent without selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class TouchController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so agents in the same loaded scene find it from their Start.
    /// </summary>
    public static TouchController instance;

    public RaycastAgent rc;

    public List<AgentTouch> agents = new List<AgentTouch>();

    private static Func<bool> bgd;

    public TouchController() { }
    void Awake()
    {
        instance = this;
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() => HeroContend.IsInstantiated);

        GameEvent.AddEventEndGame(EndGame);
    }

    void EndGame(int team_victory)
    {
        EnableTouch(false);
    }

    public void AddList(AgentTouch new_agent)
    {

        // The new agent goes right after the last agent with a strictly higher prioridad, ahead of
        // any equal ones. For [5, 3, 1] and a new 3, index becomes 1, giving [5, new 3, 3, 1].
        int index = 0;


        for (int x = 0; x < agents.Count; x++)
        {
            if (agents[x].prioridad > new_agent.prioridad)
            {
                index = x + 1;
            }
        }

        agents.Insert(index, new_agent);

    }

    private bool touch_enable = true;


    void Update()
    {

        


        if (!touch_enable)
        {
            return;
        }



        List<Touch> touches = GetTouches();
       
        // Held agents are advanced before new touches are assigned. An agent picked this frame
        // gets only Began now and its next phase on the following frame.
        StateTouchPress(touches);

        foreach (Touch touch in touches)
        {

            UnityEngine.TouchPhase phaseTouch = touch.phase;
            switch (phaseTouch)
            {
                case TouchPhase.Began:

                    List<AgentTouch> agentSelect = rc.TryRaycast(touch);

                    // Only one agent gets the touch even if several were hit; the others receive
                    // nothing.
                    AgentTouch agent = SelectAgentByPriority(agentSelect);

                    if (agent)
                    {
                        // aceptedSelect stores the touch, whose fingerId links later phases to
                        // this agent, and sets press; Began then clears up and deggres.
                        agent.aceptedSelect(touch);
                        agent.Began();
                    }

                    break;

            }




        }

    }

    private AgentTouch SelectAgentByPriority(List<AgentTouch> agentsSelectd)
    {

        if (agentsSelectd.Count == 0)
        {
            return null;
        }

        // Starting at int.MinValue lets any priority win. On a tie the earlier hit stays, since
        // only a strictly higher value replaces it. Destroyed agents are skipped.
        int p = int.MinValue;

        AgentTouch select = null;

        foreach (AgentTouch agent in agentsSelectd)
        {
            if (agent)
            {
                if (agent.prioridad > p)
                {
                    select = agent;
                    p = agent.prioridad;

                }
            }

        }



        return select;

    }




    public void EnableTouch(bool enable)
    {

        touch_enable = enable;

        // Disabling calls Ended(false) on every pressed agent so none stays held while Update is
        // skipped. Enabling again does nothing until new touches begin.
        if (!touch_enable)
        {

            for (int i = 0; i < agents.Count; i++)
            {

                AgentTouch agent = agents[i];

                if (agent.press)
                {

                    agent.press = false;

                    agent.Ended(false);


                }


            }



        }

    }



    private void StateTouchPress(List<Touch> touch)
    {

        // Detecta el estado de cada touch

        for (int i = 0; i < agents.Count; i++)
        {

            AgentTouch agent = agents[i];

            // Destroyed agents are removed here. Stepping i back keeps the agent that shifts into
            // this slot from being skipped.
            if (!agent)
            {

                agents.RemoveAt(i);

                i--;
                continue;
            }



            // press is cleared and set again only if a touch with the agent's fingerId is present
            // this frame. If the finger disappears without an Ended phase, the agent is released
            // with no callback.
            if (agent.press)
            {
                agent.press = false;

                foreach (Touch rx in touch)
                {
                    // A matching touch in the Began phase matches no case below, so press stays
                    // set with no callback.
                    if (rx.fingerId == agent.t.fingerId)
                    {
                        agent.press = true;

                        switch (rx.phase)
                        {
                            case UnityEngine.TouchPhase.Moved:

                                agent.Moved(rx);


                                break;

                            case UnityEngine.TouchPhase.Stationary:

                                agent.Stationary();


                                break;

                            case UnityEngine.TouchPhase.Ended:

                                // True if the finger was still over this agent's object when
                                // lifted.
                                bool selected = rc.IsSelectByRaycast(rx, agent.gameObject);

                                agent.Ended(selected);

                                break;

                            case UnityEngine.TouchPhase.Canceled:

                                agent.Canceled();


                                break;

                        }

                        // press was just set, so unless a callback cleared it, the search stops at
                        // the first matching touch.
                        if (agent.press)
                        {

                            break;
                        }
                    }


                }

            }
        }
    }

    private List<Touch> GetTouches()
    {

        // Copies the device touches, then adds the left mouse button as finger 0. It is Began on
        // the press frame and Moved on every other held frame, and an Ended touch is added on the
        // release frame.
        List<Touch> res = new List<Touch>(Input.touches);

        if (Input.GetMouseButton(0))
        {
            Touch mouse = new Touch();

            mouse.fingerId = 0;
            mouse.position = Input.mousePosition;
            mouse.phase = TouchPhase.Moved;

            if (Input.GetMouseButtonDown(0))
            {
                mouse.phase = TouchPhase.Began;
            }

            res.Add(mouse);

        }

        if (Input.GetMouseButtonUp(0))
        {
            Touch mouse = new Touch();

            mouse.fingerId = 0;
            mouse.position = Input.mousePosition;
            mouse.phase = TouchPhase.Ended;
            res.Add(mouse);
        }
        return res;


    }




}
