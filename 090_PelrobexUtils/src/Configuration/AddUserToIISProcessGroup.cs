/*
 * Moves membership of the local IIS worker group, whose name comes from IISHelper.UserGroupName,
 * from an old logon to a new one and remembers what it changed so Rollback can undo it. Each
 * public operation except PostConfig first checks that the group exists. If the group is missing,
 * the operation adds a Warning result and touches nothing. ChangeConfig sets _oldLogon only when
 * it removed that logon, and sets _newLogon only when it added that logon. The IsDefaultUser and
 * CurrentUser getters throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Pelrobex.Utils.Security;

namespace Pelrobex.Utils.Configuration
{
    class AddUserToIISProcessGroup : IPermissionConfiguration
    {
        private UserIdentity _newLogon;
        private UserIdentity _oldLogon;

        public bool IsDefaultUser
        {
            get { throw new NotSupportedException(); }
        }

        public UserIdentity CurrentUser
        {
            get { throw new NotSupportedException(); }
        }

        public void ChangeConfig( UserIdentity newLogon, UserIdentity oldLogon, List<SecurityChangeResult> message )
        {
            // A missing group ends the call after a warning, with no membership changed.
            if (!CheckIISWorkerGroup( message ))
            {
                return;
            }

            string group_name = IISHelper.UserGroupName;
            // Only an old logon that really is a member is removed and recorded, so Rollback
            // re-adds it only when this call took it out.
            if ( oldLogon != null && LocalUserGroup.UserInGroup( oldLogon.QualifiedLogin, group_name ) )
            {
                LocalUserGroup.RemoveUser( oldLogon.QualifiedLogin, group_name );
                _oldLogon = oldLogon;
            }

            // If the new logon is already a member, nothing is added, _newLogon stays null and no
            // message is logged, so Rollback leaves that existing membership alone.
            if ( !LocalUserGroup.UserInGroup( newLogon.QualifiedLogin, group_name ) )
            {
                LocalUserGroup.AddUser( newLogon.QualifiedLogin, group_name );
                _newLogon = newLogon;
                message.Add( new SecurityChangeResult() {Message = string.Format( UtilsRsrc.CONFIG_IIS_GRP_ADD, group_name )} );
            
            }
        }

        public void Rollback( List<SecurityChangeResult> message )
        {
            if (!CheckIISWorkerGroup( message ))
            {
                return;
            }

            // Runs ChangeConfig in reverse: drop the logon it added, then re-add the one it
            // removed. The fields are not cleared, so a second Rollback repeats the same steps.
            if ( _newLogon != null )
            {
                LocalUserGroup.RemoveUser( _newLogon.QualifiedLogin, IISHelper.UserGroupName );
            }

            if ( _oldLogon != null )
            {
                string group_name = IISHelper.UserGroupName;
                LocalUserGroup.AddUser( _oldLogon.QualifiedLogin, group_name );
                message.Add(new SecurityChangeResult() { Message = string.Format( UtilsRsrc.CONFIG_IIS_GRP_RESTORE, group_name) } );
            }
        }

        public void RestoreToDefault( UserIdentity oldLogon, List<SecurityChangeResult> messages )
        {
            if (!CheckIISWorkerGroup( messages ))
            {
                return;
            }

            // Removes without first checking membership, unlike ChangeConfig.
            if ( oldLogon != null )
            {
                string group_name = IISHelper.UserGroupName;
                LocalUserGroup.RemoveUser( oldLogon.QualifiedLogin, group_name );
                messages.Add(new SecurityChangeResult(){ Message = string.Format( UtilsRsrc.CONFIG_IIS_GRP_REMOVE, group_name) } );
            }
        }

        /// <summary>
        /// Group membership needs no follow-up step.
        /// </summary>
        public void PostConfig( List<SecurityChangeResult> message )
        {
        }

        #region HELPER METHODS

        /// <summary>
        /// Returns false and appends a Warning result when the group does not exist on this
        /// machine. Callers treat false as nothing to do.
        /// </summary>
        private bool CheckIISWorkerGroup(List<SecurityChangeResult> messages)
        {
            string group_name = IISHelper.UserGroupName;

            if ( !LocalUserGroup.GroupExists(group_name))
            {
                messages.Add( new SecurityChangeResult() {ChangeResultStatus = SecurityChangeResultStatus.Warning, Message = string.Format( UtilsRsrc.CONFIG_MISSING_IIS_GRP, group_name) } );
                return false;
            }
            return true;
        }

        #endregion
    }
}
