/*
 * Declares ServerConnectionObject, a component type with no members of its own.
 */
using ServerConnection;
using ServerConnection.Web;
using UnityEngine;

public class ServerConnectionObject : UnityBehaviour
{

}
