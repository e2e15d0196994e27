/*
 * Player unit variant. Awake adds a player InputListener and moves the object to the "PC" layer.
 * IssueOrder keeps any non-None order that arrives while the unit is not orderable in
 * ReservedOrder, and still hands the order to the base.
 */
using UnityEngine;


public class LogicComponent_ReservableUnit : LogicComponent_Unit
{
    private Order m_ReservedOrder = Order.None;

    public Order ReservedOrder { get { return m_ReservedOrder; } set { m_ReservedOrder = value; } }

    /// <summary>
    /// Because this class declares its own Awake, Unity runs it in place of LogicComponent_Unit's,
    /// so OID is not assigned there.
    /// </summary>
    void Awake()
    {
        InputListener inputListener = gameObject.AddComponent<InputListener>();
        inputListener.m_Type = InputListenerType.Player;

        gameObject.layer = LayerMask.NameToLayer("PC");
    }

    public override void IssueOrder(Order order)
    {
        if (!IsOrderable && order.Type != OrderType.None)
        {
            m_ReservedOrder = order;
        }

        base.IssueOrder(order);
    }
}
