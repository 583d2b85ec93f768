/*
 * Adds nothing to AvatarController; PlayerGetScene uses it for its avatar.
 */
using UnityEngine;
using PlayerAvatar;

public class PlayerAvatarController : AvatarController
{
}
