/*
 * Static helpers that write DataStatus, DataMapConfig and DataPlayerLobby to UNET NetworkWriter
 * streams and read them back from NetworkReader streams, one field at a time. Each reader must
 * consume exactly the same sequence of types as its writer. Counts and indices go through packed
 * variable-length UInt32, enum fields through fixed four-byte ints, and floats, strings and bools
 * through their own overloads. Changing the order or encoding of one field on one side only shifts
 * every later read.
 */
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using System.Runtime.InteropServices;
using UnityEngine;

namespace Unity
{
    [StructLayout(LayoutKind.Auto, CharSet = CharSet.Auto)]
	public class GeneratedNetworkCode
	{
		public GeneratedNetworkCode()
		{
		}

		/// <summary>
		/// Signed fields are cast to uint before packing, and the reader casts them back. For
		/// example, -1 becomes 4294967295, costs five packed bytes, and the unchecked cast back
		/// restores -1. weaponEquip is already written as an unsigned value, without a cast.
		/// </summary>
		public static void _WriteDataStatus_None(NetworkWriter writer, DataStatus value)
		{
			writer.WritePackedUInt32((uint)value.index_hero);
			writer.WritePackedUInt32((uint)value.xp);
			writer.WritePackedUInt32((uint)value.maxHitPoint);
			writer.WritePackedUInt32((uint)value.maxEnergyPoint);
			writer.Write(value.runSpeed);
			writer.WritePackedUInt32((uint)value.hitPoint);
			writer.WritePackedUInt32((uint)value.energyPoint);
			writer.Write(value.phyAtk);
			writer.Write(value.magAtk);
			writer.Write(value.phyDef);
			writer.Write(value.magDef);
			writer.Write(value.phyReduction);
			writer.Write(value.magReduction);
			writer.WritePackedUInt32(value.weaponEquip);
			writer.WritePackedUInt32((uint)value.ring1Equip);
			writer.WritePackedUInt32((uint)value.ring2Equip);
			writer.WritePackedUInt32((uint)value.neckEquip);
		}

		/// <summary>
		/// Mirrors _WriteDataStatus_None step for step. index_hero, hitPoint and energyPoint are
		/// narrowed to short on the way back.
		/// </summary>
		public static DataStatus _ReadDataStatus_None(NetworkReader reader)
		{
			DataStatus value = new DataStatus();
			value.index_hero = (short)reader.ReadPackedUInt32();
			value.xp = (int)reader.ReadPackedUInt32();
			value.maxHitPoint = (int)reader.ReadPackedUInt32();
			value.maxEnergyPoint = (int)reader.ReadPackedUInt32();
			value.runSpeed = reader.ReadSingle();
			value.hitPoint = (short)reader.ReadPackedUInt32();
			value.energyPoint = (short)reader.ReadPackedUInt32();
			value.phyAtk = reader.ReadSingle();
			value.magAtk = reader.ReadSingle();
			value.phyDef = reader.ReadSingle();
			value.magDef = reader.ReadSingle();
			value.phyReduction = reader.ReadSingle();
			value.magReduction = reader.ReadSingle();
			value.weaponEquip = reader.ReadPackedUInt32();
			value.ring1Equip = (int)reader.ReadPackedUInt32();
			value.ring2Equip = (int)reader.ReadPackedUInt32();
			value.neckEquip = (int)reader.ReadPackedUInt32();
			return value;
		}

		/// <summary>
		/// Enum fields go through plain Write of an int instead of packing, so values such as
		/// ModeVictory.None (-1) or TypeGameMode.Asedio (4) always take four bytes.
		/// </summary>
		public static void _WriteDataMapConfig_None(NetworkWriter writer, DataMapConfig value)
		{
			writer.Write((int)value.mode_select);
			writer.WritePackedUInt32((uint)value.clients_connected);
			writer.Write((int)value.number_client);
			writer.Write((int)value.mode_victory);
			writer.WritePackedUInt32((uint)value.world_select);
			writer.WritePackedUInt32((uint)value.map_select);
			writer.WritePackedUInt32((uint)value.count_data);
			writer.WritePackedUInt32((uint)value.bet_honor);
		}

		/// <summary>
		/// Writes the hero id and level packed, then stats, nickName, data_loaded and
		/// UserAuthorized as an int. _ReadDataPlayerLobby_None reads them back in this same order.
		/// </summary>
		public static void _WriteDataPlayerLobby_None(NetworkWriter writer, DataPlayerLobby value)
		{
			writer.WritePackedUInt32((uint)value.id_hero);
			writer.WritePackedUInt32((uint)value.level_hero);
			writer.Write(value.stats);
			writer.Write(value.nickName);
			writer.Write(value.data_loaded);
			writer.Write((int)value.user_authorized);
		}

		/// <summary>
		/// The enum ints are cast straight back, so a number with no matching member yields an
		/// unnamed enum value rather than an error.
		/// </summary>
		public static DataMapConfig _ReadDataMapConfig_None(NetworkReader reader)
		{
			DataMapConfig value = new DataMapConfig();
			value.mode_select = (TypeGameMode)reader.ReadInt32();
			value.clients_connected = (int)reader.ReadPackedUInt32();
			value.number_client = (NumberClient)reader.ReadInt32();
			value.mode_victory = (ModeVictory)reader.ReadInt32();
			value.world_select = (int)reader.ReadPackedUInt32();
			value.map_select = (int)reader.ReadPackedUInt32();
			value.count_data = (int)reader.ReadPackedUInt32();
			value.bet_honor = (int)reader.ReadPackedUInt32();
			return value;
		}

		/// <summary>
		/// stats is read with ReadSingle, so it must be written through the float overload of
		/// Write. nickName uses the string overload.
		/// </summary>
		public static DataPlayerLobby _ReadDataPlayerLobby_None(NetworkReader reader)
		{
			DataPlayerLobby value = new DataPlayerLobby();
			value.id_hero = (short)reader.ReadPackedUInt32();
			value.level_hero = (short)reader.ReadPackedUInt32();
            value.stats = reader.ReadSingle();
			value.nickName = reader.ReadString();
			value.data_loaded = reader.ReadBoolean();
			value.user_authorized = (UserAuthorized)reader.ReadInt32();
			return value;
		}
	}
}
