/*
 * Turns named callbacks into player actions, visual effects and flag resets, so the character's
 * animations can drive gameplay. No caller appears here; because the methods are private, Unity
 * must invoke them by name, for example from animation events. The attack handlers pass damage
 * from the player data table into PlayerController. The Connect handlers move a combo to its next
 * step by writing PlayerAnimator.ani. The End handlers clear PlayerMovement state flags. The
 * Effect handlers take a prefab from the GameData effects pool, place it and turn it to match the
 * player's facing.
 */
using UnityEngine;
using DG.Tweening;
using PathologicalGames;
using Object = UnityEngine.Object;
public class EventAni : MonoBehaviour
{
    /// <summary>
    /// These three references must be assigned in the Inspector, since every handler dereferences
    /// them with no null check.
    /// </summary>
    public PlayerMovement PlayerMovement;
    public PlayerController PlayerController;
    public PlayerAnimator PlayerAnimator;
    [System.Serializable]
    public class VectorEffect {
        public GameObject Prefaps;
        public Transform TransParent;
        public Transform PosPrefaps;
    }
    public VectorEffect EffectAtk_1;
    public VectorEffect EffectAtk_2;
    public VectorEffect EffectAtk_3;
    public VectorEffect EffectAtk_4;
    public VectorEffect EffectDash_Atk;
    public VectorEffect Effect_Dash;
    public VectorEffect EffectJump_Dash;
    public VectorEffect EffectJump_Atk;
    public VectorEffect Effect_Skill;
    public VectorEffect Effect_Stuns;
    /// <summary>
    /// Damage comes from the ListDataPlayer entry whose index is the id of the static
    /// PlayerController.Ins, but the hit is applied through the serialized PlayerController field.
    /// Attack2 to Attack4 repeat this, so all four combo steps deal the same base damage.
    /// </summary>
    void Attack1(){
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage);
    }
    void Attack2(){
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage);
    }
    void Attack3(){
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage);
    }
    void Attack4(){
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage);
    }
    void AttackSkill(){
        // The skill hits for 2.5 times the base damage, so a Damage of 10 becomes 25.
        PlayerController.Attack_1(CreatDataJson.ListDataPlayer[PlayerController.Ins.id].Damage*2.5f);
    }
    void ConnectAtk2(){
        // The combo moves on to animator state 6 only while ComboBool is true. Otherwise ani is
        // left unchanged. ConnectAtk3 and ConnectAtk4 select states 7 and 8 the same way.
        if(PlayerController.ComboBool){
            PlayerAnimator.ani = 6;
        }
    }
    void ConnectAtk3(){
        if(PlayerController.ComboBool){
            PlayerAnimator.ani = 7;
        }
    }
    void ConnectAtk4(){
        if(PlayerController.ComboBool){
           PlayerAnimator.ani = 8; 
        }
    }
    void EndAttack(){
        // Jump and dash attack flags are cleared here together with the button flag, so one
        // handler can close out any attack variant.
        PlayerMovement.Btn_Attack_bool =false;
        PlayerMovement.JumpToIdle = false;
        PlayerMovement.Attack_Jump_bool = false;
        PlayerMovement.Attack_Dash_bool = false;
    }
    void EndSkill(){
        PlayerMovement.Btn_Skill_bool =false;
        // Falling and jump-to-idle are reset only on the ground, so a skill that ends in mid-air
        // keeps the falling state.
        if(PlayerMovement.IsGrounded){
            PlayerMovement.Falling_bool = false;
            PlayerMovement.JumpToIdle = false;
        }
    }
    void EndSPell(){
        PlayerMovement.Btn_SPell_bool =false;
         // Same grounded-only reset as EndSkill, applied to the spell flag.
         if(PlayerMovement.IsGrounded){
            PlayerMovement.Falling_bool = false;
            PlayerMovement.JumpToIdle = false;
        }
    }
    void EndBeing(){
        // This is the widest reset here. It clears jump, attack, dash-attack and Status_luot flags
        // together with benging_atk_bool.
        PlayerMovement.benging_atk_bool=false;
        PlayerMovement.Btn_Jump_bool =false;
        PlayerMovement.Btn_Attack_bool = false;
        PlayerMovement.Attack_Jump_bool = false;
        PlayerMovement.Status_luot_bool =false;
        PlayerMovement.Attack_Dash_bool = false;
    }
    void JumpBool(){
        // Clears the jump-to-idle request and any pending attack when the jump phase starts.
        PlayerMovement.JumpToIdle =false;
        PlayerMovement.Btn_Attack_bool = false;
    }
    void JumpToIdle(){
        // The return to idle is requested only when no attack, left or right button flag is set. A
        // held direction therefore keeps the movement state.
        if(!PlayerMovement.Btn_Attack_bool && !PlayerMovement.Btn_Left_bool && !PlayerMovement.Btn_Right_bool){
            PlayerMovement.JumpToIdle = true;
        }
       
    }
    void EffectAtk1(){
        // Spawns with identity rotation at the anchor's world position. Direction is set below,
        // after any parenting, because localEulerAngles is relative to the new parent.
        var effect = GameData.Instance.effects.Spawn(EffectAtk_1.Prefaps, EffectAtk_1.PosPrefaps.position,Quaternion.identity);
        if(EffectAtk_1.TransParent != null){
            effect.transform.SetParent(EffectAtk_1.TransParent);
        }
        // Facing left gives a 180-degree turn around Y, which mirrors the effect. Facing right
        // resets it to zero, so a reused pooled instance does not keep an old rotation. The other
        // Effect handlers follow the same steps with their own VectorEffect.
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        }
    }
    void EffectAtk2(){
         var effect = GameData.Instance.effects.Spawn(EffectAtk_2.Prefaps, EffectAtk_2.PosPrefaps.position,Quaternion.identity);
        if(EffectAtk_2.TransParent != null){
            effect.transform.SetParent(EffectAtk_2.TransParent);
        }
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        }
    }
    void EffectAtk3(){
         var effect = GameData.Instance.effects.Spawn(EffectAtk_3.Prefaps, EffectAtk_3.PosPrefaps.position,Quaternion.identity);
        if(EffectAtk_3.TransParent != null){
            effect.transform.SetParent(EffectAtk_3.TransParent);
        }
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        }
    }
     void EffectAtk4(){
         var effect = GameData.Instance.effects.Spawn(EffectAtk_4.Prefaps, EffectAtk_4.PosPrefaps.position,Quaternion.identity);
        if(EffectAtk_4.TransParent != null){
            effect.transform.SetParent(EffectAtk_4.TransParent);
        }
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        }
    }
    void EffectDashAtk(){
         var effect = GameData.Instance.effects.Spawn(EffectDash_Atk.Prefaps, EffectDash_Atk.PosPrefaps.position,Quaternion.identity);
        if(EffectDash_Atk.TransParent != null){
            effect.transform.SetParent(EffectDash_Atk.TransParent);
        }
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        } 
    }
    void EffectDash(){
          var effect = GameData.Instance.effects.Spawn(Effect_Dash.Prefaps,Effect_Dash.PosPrefaps.position,Quaternion.identity);
        if(Effect_Dash.TransParent != null){
            effect.transform.SetParent(Effect_Dash.TransParent);
        }
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        }
    }
    void EffectJumpAtk(){
         var effect = GameData.Instance.effects.Spawn(EffectJump_Atk.Prefaps, EffectJump_Atk.PosPrefaps.position,Quaternion.identity);
        if(EffectJump_Atk.TransParent != null){
            effect.transform.SetParent(EffectJump_Atk.TransParent);
        }
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        }
    }
    void EffectSkill(){
         var effect = GameData.Instance.effects.Spawn(Effect_Skill.Prefaps, Effect_Skill.PosPrefaps.position,Quaternion.identity);
        if(Effect_Skill.TransParent != null){
            effect.transform.SetParent(Effect_Skill.TransParent);
        }
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        }
    }
    void EffectJumpDash(){
         var effect = GameData.Instance.effects.Spawn(EffectJump_Dash.Prefaps, EffectJump_Dash.PosPrefaps.position,Quaternion.identity);
        if(EffectJump_Dash.TransParent != null){
            effect.transform.SetParent(EffectJump_Dash.TransParent);
        }
        if (PlayerMovement.PlayerLookRight == false){
            effect.transform.localEulerAngles = new Vector3(0,180,0);
        }else{
            effect.transform.localEulerAngles = new Vector3(0,0,0); 
        }
    }
    void EffectStuns(){
    }
}
