/*
 * Lets the player wire machine nodes together with the mouse. Left-clicking a node while the
 * player's TempBuildNode is empty makes it the pending node. Left-clicking a second node pairs the
 * two through ConnectNode, which links both sides only for an in node (type 0) and an out node
 * (type 1) on different machines. Each frame Update checks that the two nodes point at each other
 * and draws a line between them. A pending node instead draws its line to the mouse cursor, and
 * right-click clears the node.
 */
using UnityEngine;
using UnityEngine.UI;

public class AutomationNodeScript : MonoBehaviour
{
    /// <summary>
    /// ConnectNode treats 0 as an in node and 1 as an out node. With any other value neither branch
    /// runs, so no two-way link forms.
    /// </summary>
    public int NodeType;
    public GameObject ConnectionNode;
    public LineRenderer TheLineRenderer;
    public GameObject ParentMachine;

    /// <summary>
    /// Update recomputes this every frame. It is true only when the partner node points back at
    /// this one.
    /// </summary>
    public bool HasConnection;

    [Header("Editor Debug Bools")]
    [SerializeField] private bool DoConnection;
    [SerializeField] private bool DoBreakNode; 

    private GameObject player;


   private void Start()
    {
        
    }

    /// <summary>
    /// Clears only this side and never calls back to the partner. That is what lets BreakNode reach
    /// the partner without the two calls recursing.
    /// </summary>
    public void BreakNodeNoInfiniteLoop()
    {
        ConnectionNode = null;

        Vector3[] TempVertexPositions = new Vector3[2];
        TempVertexPositions[0] = new Vector3(0, 0, 0);
        TempVertexPositions[1] = new Vector3(0, 0, 0);
        // Two points at the origin collapse the line so nothing is drawn.
        TheLineRenderer.SetPositions(TempVertexPositions);
    }


    public void BreakNode()
    {
        if (ConnectionNode != null)
        {
            // A node linked to itself has no separate partner to clear.
            if (ConnectionNode != this.gameObject)
            {
                ConnectionNode.GetComponent<AutomationNodeScript>().BreakNodeNoInfiniteLoop();
            }
        }    

        ConnectionNode = null;

        Vector3[] TempVertexPositions = new Vector3[2];
        TempVertexPositions[0] = new Vector3(0, 0, 0);
        TempVertexPositions[1] = new Vector3(0, 0, 0);
        TheLineRenderer.SetPositions(TempVertexPositions);
    }

    [SerializeField] private bool IsPointerOverNode;

    private void OnMouseEnter()
    {
        IsPointerOverNode = true;
    }

    private void OnMouseExit()
    {
        IsPointerOverNode = false;
    }

    public void ConnectNode(GameObject Node)
    {
        if (Node != this.gameObject)
        {
            // The two nodes must belong to different machines. Because the check compares
            // ParentMachine, two nodes whose ParentMachine is null are also refused.
            if (ParentMachine != Node.GetComponent<AutomationNodeScript>().ParentMachine)
            {
                if (NodeType == 0)
                {
                    if (Node.GetComponent<AutomationNodeScript>().NodeType == 1)
                    {
                        ConnectionNode = Node;
                        // Setting the partner's field as well makes the link two-way, which Update
                        // requires before it reports HasConnection.
                        Node.GetComponent<AutomationNodeScript>().ConnectionNode = this.gameObject;
                    }
                    else
                    {
                        Debug.Log("Cannot connect In Node to In Node");
                        // A refused connection clears any link this node held, including the value
                        // Update assigned just before calling ConnectNode.
                        BreakNode();
                    }
                }
                if (NodeType == 1)
                {
                    if (Node.GetComponent<AutomationNodeScript>().NodeType == 0)
                    {
                        ConnectionNode = Node;
                        Node.GetComponent<AutomationNodeScript>().ConnectionNode = this.gameObject;
                    }
                    else
                    {
                        Debug.Log("Cannot connect Out Node to Out Node");
                        BreakNode();
                    }
                }
            }
            else
            {
                Debug.Log("Cannot connect to the same machine");
                BreakNode();
            }
        }
        else
        {
            Debug.Log("Cannot Connect to self");
            BreakNode();
        }
    }
    

    void Update()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("2dplayer");
        }

        if (IsPointerOverNode)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (player != null)
                {
                    // First click: any old link is dropped and this node becomes the pending end
                    // of a new wire.
                    if (player.GetComponent<PlayerControl2d>().TempBuildNode == null)
                    {
                        BreakNode();

                        player.GetComponent<PlayerControl2d>().TempBuildNode = this.gameObject;
                    }
                    else
                    {
                        BreakNode();//a node already joined lets go of its old partner first
                        // Second click: the pending node is taken as the partner and the pending
                        // slot is emptied before ConnectNode checks the pair. Clicking the same
                        // node twice therefore ends in the self-connection refusal.
                        ConnectionNode = player.GetComponent<PlayerControl2d>().TempBuildNode;
                        player.GetComponent<PlayerControl2d>().TempBuildNode = null;

                        ConnectNode(ConnectionNode);
                    }
                }
            }

            if (Input.GetMouseButtonDown(1))
            {
                // Right-click clears this node's link and also cancels any pending wire, even one
                // started on another node.
                BreakNode();
                player.GetComponent<PlayerControl2d>().TempBuildNode = null;
            }
        }



        //DEBUG
        if (DoBreakNode)
        {
            BreakNode();
            // Flipping the flag back makes each inspector toggle fire only once.
            DoBreakNode = !DoBreakNode;
        }
        if (DoConnection)
        {
            if (ConnectionNode != null)
            {
                ConnectNode(ConnectionNode);
            }
            else
            {
                Debug.Log("ConnectionNode not been set");
            }

            DoConnection = !DoConnection;
        }
        



        //IF HAS CONNECTION
        if (ConnectionNode != null)
        {
            // If the partner no longer points back, for example after it was connected elsewhere,
            // this node counts as unconnected.
            if (ConnectionNode != this.gameObject)
            {
                if (ConnectionNode.GetComponent<AutomationNodeScript>().ConnectionNode == this.gameObject)
                {
                    HasConnection = true;
                }
                else
                {
                    HasConnection = false;
                }
            }
            else
            {
                HasConnection = false;
            }
        }
        else
        {
            HasConnection = false;
        }
        if (HasConnection)
        {
            Vector3[] TempVertexPositions = new Vector3[2];
            // Redrawn every frame so the line follows both nodes when they move.
            TempVertexPositions[0] = this.transform.position;
            TempVertexPositions[1] = ConnectionNode.transform.position;
            TheLineRenderer.SetPositions(TempVertexPositions);

            

        }
        else
        {
            if (player != null)
            {
                if (player.GetComponent<PlayerControl2d>().TempBuildNode == this.gameObject)
                {
                    Vector3[] TempVertexPositions = new Vector3[2];
                    TempVertexPositions[0] = this.transform.position;

                    Vector3 ScreenPositionForNode = new Vector3(0, 0, 0);

                    Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    ScreenPositionForNode = Camera.main.ScreenToWorldPoint(Input.mousePosition);

                    // z is forced to 0 because a zero-z mouse position converts to a point at the
                    // camera's own depth.
                    TempVertexPositions[1] = new Vector3(ScreenPositionForNode.x, ScreenPositionForNode.y, 0);
                    TheLineRenderer.SetPositions(TempVertexPositions);
                }
                else
                {
                    // Neither linked nor pending, so the line is collapsed.
                    Vector3[] TempVertexPositions = new Vector3[2];
                    TempVertexPositions[0] = new Vector3(0, 0, 0);
                    TempVertexPositions[1] = new Vector3(0, 0, 0);
                    TheLineRenderer.SetPositions(TempVertexPositions);
                }
            }
        }

    }
}
