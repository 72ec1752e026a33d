/*
 * Serializes one lockstep player command to and from a compact byte array. makeBytes writes the
 * action as one byte and then dispatches on it to a per-action writer. explainBytes reads that
 * byte back into action and dispatches to the matching reader, so each writer and reader pair must
 * agree field for field, in the same order and with the same types. Only the fields an action uses
 * are encoded, and no writer includes playerId, so it is not carried in the bytes. An action with
 * no case produces just the action byte.
 */
using Melsarel.SimpleUdp;
using System;
using System.IO;
using System.Linq;
using UnityEngine;

[Serializable]
public class LockStepCmd
{
	/// <summary>
	/// Bit values for the flag byte. Only move and hitPlayer write that byte, so a flag survives a
	/// round trip with those two actions only.
	/// </summary>
	public class Flag
	{
		public const byte faceMoveDir = 1;
		public const byte miss = 1;
		public const byte critical = 2;
	}

	public int playerId;
	public kLockStepAction action;
	public Vector3 offset;		//走动位置或者攻击的方向
	public int targetId;		//殴打使用的敌人或者瞬移的目标位置
	public short cnt;			//天眼使用的次数
	/// <summary>
	/// Encoded as a 16-bit value, by hitPlayer and hurtByGas.
	/// </summary>
	public short damage;
	/// <summary>
	/// Carried in the bytes only by move and hitPlayer.
	/// </summary>
	public byte flag;
	
	public LockStepCmd()
	{
	}

    /// <summary>
    /// Returns the action byte followed by that action's payload, in BinaryWriter's little-endian
    /// layout. Sizes follow from the writers: hitPlayer gives 1 + 4 (targetId) + 2 (damage) + 1
    /// (flag) = 8 bytes, move gives 1 + 3×4 + 1 = 14, and exitGame or freeStyle gives just 1.
    /// </summary>
    public byte[] makeBytes()
    {
		using (MemoryStream memoryStream = new MemoryStream())
		{
			// BinaryWriter passes each write straight on to the MemoryStream, so ToArray below
			// sees every byte without a flush.
			BinaryWriter writer = new BinaryWriter(memoryStream);
            // The cast keeps one byte, so an action value must fit in 0 to 255 to read back the
            // same.
            writer.Write((byte)action);
            switch (action)
            {
                case kLockStepAction.move:
                    makeBytes_move(writer);
                    break;
                case kLockStepAction.attack:
                    makeBytes_attack(writer);
                    break;
				case kLockStepAction.hitBox:
					makeBytes_hitBox(writer);
					break;
				case kLockStepAction.hitPlayer:
					makeBytes_hitPlayer(writer);
					break;
				case kLockStepAction.pickSupply:
					makeBytes_pickSupply(writer);
					break;
				case kLockStepAction.useInventory:
					makeBytes_useInventory(writer);
					break;
				case kLockStepAction.equipWeapon:
					makeBytes_equipWeapon(writer);
					break;
				case kLockStepAction.throwConsumable:
					makeBytes_throwConsumable(writer);
					break;
				case kLockStepAction.throwArmor:
					makeBytes_throwArmor(writer);
					break;
				case kLockStepAction.throwWeapon:
					makeBytes_throwWeapon(writer);
					break;
				case kLockStepAction.hurtByGas:
					makeBytes_hurtByGas(writer);
					break;
				case kLockStepAction.exitGame:
					makeBytes_exitGame(writer);
					break;
				case kLockStepAction.faceDirection:
					makeBytes_faceDirection(writer);
					break;
				case kLockStepAction.useSkill:
					makeBytes_useSkill(writer);
					break;
				case kLockStepAction.searchEar:
					makeBytes_searchEar(writer);
					break;
				case kLockStepAction.freeStyle:
					makeBytes_freeStyle(writer);
					break;
				case kLockStepAction.showEmotion:
					makeBytes_showEmotion(writer);
					break;
				
                default:
                    break;
            }
			return memoryStream.ToArray();
		}
    }
	
    /// <summary>
    /// Overwrites action from the first byte, then only the fields that action's payload carries.
    /// Every other field keeps its previous value, so a reused instance still holds fields from an
    /// earlier command. An unknown action byte sets action and nothing else. An empty array throws
    /// from ReadByte, because that read is outside any try.
    /// </summary>
    public void explainBytes(byte[] data)
    {
		BinaryReader reader= new BinaryReader(new MemoryStream(data));
		action = (kLockStepAction)reader.ReadByte();
        switch (action)
        {
			case kLockStepAction.move:
				explainBytes_move(reader);
				break;
			case kLockStepAction.attack:
				explainBytes_attack(reader);
				break;
			case kLockStepAction.hitBox:
				explainBytes_hitBox(reader);
				break;
			case kLockStepAction.hitPlayer:
				explainBytes_hitPlayer(reader);
				break;
			case kLockStepAction.pickSupply:
				explainBytes_pickSupply(reader);
				break;
			case kLockStepAction.useInventory:
				explainBytes_useInventory(reader);
				break;
			case kLockStepAction.equipWeapon:
				explainBytes_equipWeapon(reader);
				break;
			case kLockStepAction.throwConsumable:
				explainBytes_throwConsumable(reader);
				break;
			case kLockStepAction.throwArmor:
				explainBytes_throwArmor(reader);
				break;
			case kLockStepAction.throwWeapon:
				explainBytes_throwWeapon(reader);
				break;
			case kLockStepAction.hurtByGas:
				explainBytes_hurtByGas(reader);
				break;
			case kLockStepAction.exitGame:
				explainBytes_exitGame(reader);
				break;
			case kLockStepAction.faceDirection:
				explainBytes_faceDirection(reader);
				break;
			case kLockStepAction.useSkill:
				explainBytes_useSkill(reader);
				break;
			case kLockStepAction.searchEar:
				explainBytes_searchEar(reader);
				break;
			case kLockStepAction.freeStyle:
				explainBytes_freeStyle(reader);
				break;
			case kLockStepAction.showEmotion:
				explainBytes_showEmotion(reader);
				break;

			default:
                break;
        }
    }

    void makeBytes_move(BinaryWriter writer)
    {
		writer.Write(offset.x);
		writer.Write(offset.y);
		writer.Write(offset.z);
		writer.Write(flag);
	}
	/// <summary>
	/// Each reader swallows SystemException, which covers the EndOfStreamException of a short
	/// buffer. Fields read before the data ran out keep their new values and the rest keep their
	/// old ones, and explainBytes is not told. Example: a move payload of only 8 bytes updates
	/// offset.x and offset.y and leaves offset.z and flag unchanged.
	/// </summary>
	void explainBytes_move(BinaryReader reader)
	{
		try
		{
			offset.x = reader.ReadSingle();
			offset.y = reader.ReadSingle();
			offset.z = reader.ReadSingle();
			flag = reader.ReadByte();
		}
		catch(SystemException)
		{
		}
	}
	/// <summary>
	/// Direction only, 12 bytes. Unlike move, no flag byte follows.
	/// </summary>
	void makeBytes_attack(BinaryWriter writer)
    {
		writer.Write(offset.x);
		writer.Write(offset.y);
		writer.Write(offset.z);
	}
	void explainBytes_attack(BinaryReader reader)
	{
		try
		{
			offset.x = reader.ReadSingle();
			offset.y = reader.ReadSingle();
			offset.z = reader.ReadSingle();
		}
		catch(SystemException)
		{
		}
	}
	/// <summary>
	/// targetId as a 4-byte int. pickSupply, useInventory, equipWeapon, the three throw actions and
	/// showEmotion use this same 4-byte layout.
	/// </summary>
	void makeBytes_hitBox(BinaryWriter writer)
    {
		writer.Write(targetId);
	}
	void explainBytes_hitBox(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
		}
		catch(SystemException)
		{
		}
	}
	/// <summary>
	/// Order on the wire is int targetId, short damage, byte flag, and the reader must match it.
	/// </summary>
	void makeBytes_hitPlayer(BinaryWriter writer)
    {
		writer.Write(targetId);
		writer.Write(damage);
		writer.Write(flag);
	}
	void explainBytes_hitPlayer(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
			damage = reader.ReadInt16();
			flag = reader.ReadByte();
		}
		catch(SystemException)
		{
		}
	}
	void makeBytes_pickSupply(BinaryWriter writer)
    {
		writer.Write(targetId);
	}
	void explainBytes_pickSupply(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
		}
		catch(SystemException)
		{
		}
	}
	void makeBytes_useInventory(BinaryWriter writer)
    {
		writer.Write(targetId);
	}
	void explainBytes_useInventory(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
		}
		catch(SystemException)
		{
		}
	}
	void makeBytes_equipWeapon(BinaryWriter writer)
    {
		writer.Write(targetId);
	}
	void explainBytes_equipWeapon(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
		}
		catch(SystemException)
		{
		}
	}
	void makeBytes_throwConsumable(BinaryWriter writer)
    {
		writer.Write(targetId);
	}
	void explainBytes_throwConsumable(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
		}
		catch(SystemException)
		{
		}
	}
	void makeBytes_throwArmor(BinaryWriter writer)
    {
		writer.Write(targetId);
	}
	void explainBytes_throwArmor(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
		}
		catch(SystemException)
		{
		}
	}
	void makeBytes_throwWeapon(BinaryWriter writer)
    {
		writer.Write(targetId);
	}
	void explainBytes_throwWeapon(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
		}
		catch(SystemException)
		{
		}
	}
	/// <summary>
	/// Only the 2-byte damage is sent, so the reader leaves targetId and offset unchanged.
	/// </summary>
	void makeBytes_hurtByGas(BinaryWriter writer)
    {
		writer.Write(damage);
	}
	void explainBytes_hurtByGas(BinaryReader reader)
	{
		try
		{
			damage = reader.ReadInt16();
		}
		catch(SystemException)
		{
		}
	}
	/// <summary>
	/// No payload: the action byte alone describes the command. freeStyle is the same.
	/// </summary>
	void makeBytes_exitGame(BinaryWriter writer)
    {
	}
	void explainBytes_exitGame(BinaryReader reader)
	{
	}
	void makeBytes_faceDirection(BinaryWriter writer)
    {
		writer.Write(offset.x);
		writer.Write(offset.y);
		writer.Write(offset.z);
	}
	void explainBytes_faceDirection(BinaryReader reader)
	{
		try
		{
			offset.x = reader.ReadSingle();
			offset.y = reader.ReadSingle();
			offset.z = reader.ReadSingle();
		}
		catch(SystemException)
		{
		}
	}
	/// <summary>
	/// targetId first, then offset, making 16 bytes of payload, read back in the same order.
	/// </summary>
	void makeBytes_useSkill(BinaryWriter writer)
    {
		writer.Write(targetId);
		writer.Write(offset.x);
		writer.Write(offset.y);
		writer.Write(offset.z);
	}
	void explainBytes_useSkill(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
			offset.x = reader.ReadSingle();
			offset.y = reader.ReadSingle();
			offset.z = reader.ReadSingle();
		}
		catch(SystemException)
		{
		}
	}
	/// <summary>
	/// The only action that carries cnt. It writes targetId, offset, then cnt as a 16-bit value: 18
	/// bytes of payload after the action byte.
	/// </summary>
	void makeBytes_searchEar(BinaryWriter writer)
    {
		writer.Write(targetId);
		writer.Write(offset.x);
		writer.Write(offset.y);
		writer.Write(offset.z);
		writer.Write(cnt);
	}
	void explainBytes_searchEar(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
			offset.x = reader.ReadSingle();
			offset.y = reader.ReadSingle();
			offset.z = reader.ReadSingle();
			cnt = reader.ReadInt16();
		}
		catch(SystemException)
		{
		}
	}
	void makeBytes_freeStyle(BinaryWriter writer)
    {
	}
	void explainBytes_freeStyle(BinaryReader reader)
	{
	}
	void makeBytes_showEmotion(BinaryWriter writer)
    {
		writer.Write(targetId);
    }
	void explainBytes_showEmotion(BinaryReader reader)
	{
		try
		{
			targetId = reader.ReadInt32();
		}
		catch(SystemException)
		{
		}
	}
}
