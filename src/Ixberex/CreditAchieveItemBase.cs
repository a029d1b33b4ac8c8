/*
 * An empty subclass of the credit task item that adds no members of its own.
 */
using UnityEngine;

namespace Ixberex
{
    public class CreditAchieveItemBase : CreditTaskItemBase
    {

    }

}
