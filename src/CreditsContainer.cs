/*
 * Serves as a container with no behaviour of its own.
 */
using UnityEngine;

public class CreditsContainer : ContainerElementBase
{
    public override void Init()
    {
    }
}
