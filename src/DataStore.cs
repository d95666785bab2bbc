/*
 * Defines the player's saved state (heroes, owned items, resources, shop offers, adventure
 * progress and training timers) and a component that loads or resets it. DataStore1MB.Init fills
 * DataStore1.dataUser and DataStore1.dataApp only while they are null. It loads stored data when
 * it exists and otherwise resets the component's own objects, publishes them and saves them. After
 * Init, the component's fields refer to whatever DataStore1 holds, and later calls change those
 * objects in place. The shop and training timers compare DateTime.Now with a stored start time,
 * and they set completado only when UpdateManul is called.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Timers;
using System.Linq;
 
using CodeStage.AntiCheat.ObscuredTypes;

public class DataStore1MB : IInit
{

    //Bases de datos
    [Header("Bases de datos")]
    public HeroDB heroDB;
    public StatsDB statsDB;

    //Bases de datos
    [Header("DataUser Reset")]
    public DataUser dataUser;

    //Bases de datos
    [Header("DataApp  Reset")]
    public DataApp dataApp;



    /// <summary>
    /// PlayerPrefs key under which DataResetUser records Application.version.
    /// </summary>
    public readonly string keyVersion = "AppVersion";

    public override void Init()
    {
        //Cargar Datos o borrar su registro
        if(DataStore1.dataUser == null)
        {
            // Unlike the app data below, an exception from loading user data is not caught here
            // and leaves Init.
            if (DataStore1.ExistDataUser())
                DataStore1.LoadDataUser();
            else
                DataResetUser();
        }

        
        // Read after the branch, so this field refers to whatever DataStore1 now holds, whether
        // loaded or reset.
        this.dataUser = DataStore1.dataUser;





        //Cargar Datos o borrar su registro
        if (DataStore1.dataApp == null)
        {
            if (DataStore1.ExistDataApp())
            {

                // A load that throws is treated like missing data: the app record is reset and
                // saved again.
                try
                {
                    DataStore1.LoadDataApp();
                }
                catch (Exception)
                {
                    DataResetApp(); 
                }
                    

                    
            }
            else
                DataResetApp();
        }

        
        this.dataApp = DataStore1.dataApp;



    }

    /// <summary>
    /// Builds the hero's starting record from the statsDB entry at index_hero and stamps that index
    /// on it. It also adds a weapon list taken from the same entry, named from heroDB.AllHero at
    /// that index, so both databases must have that index. Calling it twice for one hero adds a
    /// second record to each list, and lookups then return the first. Nothing is saved here.
    /// </summary>
    public void InitConHero(int index_hero)
    {
        var dataHero = statsDB[index_hero];


        var newData = dataHero.GenerateDataHero();
        newData.index_hero = index_hero;
        this.dataUser.data_hero.Add(newData);
        this.dataUser.data_weapon_pay.Add(new DataWeaponHero()
        {
            name_hero = heroDB.AllHero[index_hero].heroName,
            index_hero = index_hero,
            weapon_pay = dataHero.data_weapon_pay.Clone()
        });
    }

    /// <summary>
    /// Empties the hero and weapon lists and replaces the neck and ring lists with the results of
    /// Clone on statsDB's lists. It then publishes this object as DataStore1.dataUser and saves it.
    /// Heroes must be added afterwards, for example with InitConHero, before a hero can be
    /// selected.
    /// </summary>
    public void DataResetUser()
    {
        dataUser.data_weapon_pay.Clear();
        dataUser.data_hero.Clear();


        PlayerPrefs.SetString(keyVersion, Application.version);

        //Comprar Weapon
        dataUser.data_neck_pay = statsDB.data_neck_pay.Clone();
        dataUser.data_ring_pay = statsDB.data_ring_pay.Clone();



        DataStore1.dataUser = dataUser;
        DataStore1.SaveDataUser();
    }

    /// <summary>
    /// Resets only indexCarrusel before publishing and saving; all other dataApp fields keep their
    /// current values.
    /// </summary>
    public void DataResetApp()
    {

        this.dataApp.indexCarrusel = 0;


        DataStore1.dataApp = this.dataApp;
        DataStore1.SaveDataApp();
    }
}

[Serializable]
public class DataUser
{
    /// <summary>
    /// Stored as ObscuredInt and exposed as an int through UserLevel; starts at 1.
    /// </summary>
    [SerializeField]
    private ObscuredInt userLevel = 1;
    public int UserLevel
    {
        get
        {
            return userLevel;
        }
        set
        {
            userLevel = value;
        }
    }

    [SerializeField]
    private int heroMaxLevel = 50;


    public string uniqueId;

    public string nick;
    public bool hasFirtNick;
    [Header("Note: Disable Try = Value < -10 ")]
    public int trySeconds;
    public DataRecursos recursos;

    [SerializeField]
    private int hero_select;
    public List<DataHero> data_hero;


    public List<DataRing> data_ring_pay;
    public List<DataNeck> data_neck_pay;
    public List<DataWeaponHero> data_weapon_pay;


    public DataTienda dataTienda;


    public DataAdventure dataAdventure;

    /// <summary>
    /// Does nothing once the hero is at HeroMaxLevel (50 by default). Otherwise it levels the hero
    /// and raises UserLevel when the hero now exceeds it, and it never lowers UserLevel. For
    /// example, user level 7 with a hero going from 7 to 8 sets UserLevel to 8.
    /// </summary>
    public void UrgradeLevelHero(DataHero hero)
    {
        if (hero.data_status.Level >= HeroMaxLevel)
            return;

        hero.data_status.UrgradeLevel();

        if (this.UserLevel < hero.data_status.Level)
            this.UserLevel = hero.data_status.Level;
    }

    /// <summary>
    /// hero_select is a position in data_hero set by EquiparHero, not an index_hero value.
    /// </summary>
    public DataHero GetHeroSelect()
    {
        if (data_hero.Count == 0)
        {
            Debug.LogError("Los datos fueron borrados, iniciar desde la escena (Dialog).");
        }

        return data_hero[hero_select];
    }

    public DataWeaponHero GetWeaponPay(int id_hero)
    {
        for (int i = 0; i < data_weapon_pay.Count; i++)
            if (data_weapon_pay[i].index_hero == id_hero)
                return data_weapon_pay[i];

        return null;
    }


    public bool HasNeck(int index_neck)
    {
        for (int i = 0; i < data_neck_pay.Count; i++)
            if (data_neck_pay[i].index_neck == index_neck)
                return true;

        return false;
    }

    public bool HasRing(int index_ring)
    {
        for (int i = 0; i < data_ring_pay.Count; i++)
            if (data_ring_pay[i].index_ring == index_ring)
                return true;

        return false;
    }
    /// <summary>
    /// Returns false both when the hero has no weapon entry and when the entry lacks indexWeapon.
    /// </summary>
    public bool HasWeapon(int id_hero, int indexWeapon)
    {
        var dataWeaponHero = GetWeaponPay(id_hero);

        if(dataWeaponHero != null)
            for (int i = 0; i < dataWeaponHero.weapon_pay.Count; i++)
                if (dataWeaponHero.weapon_pay[i].index_weapon == indexWeapon)
                    return true;

        return false;
    }

    public int HeroMaxLevel
    {
        get {
            return heroMaxLevel;
        }
    }

    public void SetNick(string new_nick)
    {
        this.nick = new_nick;
        this.hasFirtNick = false;
    }


    public string GetNick()
    {
        return this.nick;
    }

    /// <summary>
    /// Compares the selected hero's index_hero, not its list position, with the argument.
    /// </summary>
    public bool IsHeroEquip(int index_hero)
    {
        return (data_hero[hero_select].index_hero == index_hero);
    }

    public bool HasHero(int index_hero)
    {
        return (GetDataHero(index_hero) != null);
    }


    public DataHero GetDataHero(int index_hero)
    {
        for (int i = 0; i < this.data_hero.Count; i++)
        {
            if (data_hero[i].index_hero == index_hero)
                return data_hero[i];
        }

        return null;
    }


    /// <summary>
    /// Stores the list position of the first matching hero. An index that is not in data_hero
    /// leaves the selection unchanged.
    /// </summary>
    public void EquiparHero(int index_hero)
    {
        for (int i = 0; i < data_hero.Count; i++)
            if (data_hero[i].index_hero == index_hero)
            {
                hero_select = i;
                return;
            }
    }

    /// <summary>
    /// Only slots 0 to 2 are set, and any other index_habilidad does nothing. The hero must be
    /// owned, because GetDataHero returns null otherwise.
    /// </summary>
    public void EquiparHabilidad(int index_hero, int index_habilidad, int value_habilidad)
    {
        var dataHero = GetDataHero(index_hero);

        if (index_habilidad == 0)
            dataHero.idSkillButton_0 = value_habilidad;
        else if (index_habilidad == 1)
            dataHero.idSkillButton_1 = value_habilidad;
        else if (index_habilidad == 2)
            dataHero.idSkillButton_2 = value_habilidad;
    }




    public void ComprarHero(DataHero newHero)
    {
        data_hero.Add(newHero);
    }

}

[Serializable]
public class DataHero
{
    //Identificador del personaje
    public string name_hero;
    public int index_hero;



    //Estadísticas
    public DataStatus data_status;

    [Header("Skill slot")]
    public int idSkillButton_0;
    public int idSkillButton_1;
    public int idSkillButton_2;




    [Header("Data tree")]
    public DataTree tree;
    public DataTraining training;



    public void equiparWeapon(uint index_weapon)
    {
        data_status.weaponEquip = index_weapon;
    }

    public void equiparRing1(int index_ring1)
    {
        data_status.ring1Equip = index_ring1;
    }

    public void equiparRing2(int index_ring2)
    {
        data_status.ring2Equip = index_ring2;
    }

    public void equiparNeck(int index_neck)
    {
        data_status.neckEquip = index_neck;
    }
}
[Serializable]
public class DataWeaponHero
{
    public string name_hero;
    public int index_hero;

    [Header("Weapons Pay")]
    public List<DataWeapon> weapon_pay = new List<DataWeapon>();

}
[Serializable]
public class DataItem
{
    public string name;
}

[Serializable]
public class DataWeapon : DataItem
{
    public int index_weapon;
}

[Serializable]
public class DataRing : DataItem
{
    public int index_ring;
}

[Serializable]
public class DataNeck : DataItem
{
    public int index_neck;
}

[Serializable]
public class DataTree
{
    public List<short> tree;
    public List<short> id_skills;
    public uint diamantes;



    [Range(0, 100)]
    public short hitPoint;

    [Range(0, 100)]
    public short energyPoint;

    [Range(0, 99)]
    public short phyAtk;
    [Range(0, 99)]
    public short magAtk;

    [Range(0, 99)]
    public short phyDef;
    [Range(0, 99)]
    public short magDef;

    /// <summary>
    /// A new tree starts with a single entry 0, with skill slot 0 at 0 and eight further slots at
    /// -1. All stat points start at 0, inside the inspector ranges above.
    /// </summary>
    public DataTree()
    {
        tree = new List<short>() { 0 };
        id_skills = new List<short>() { 0, -1, -1, -1, -1, -1, -1, -1, -1 };
        diamantes = 0;
        hitPoint = energyPoint = phyAtk = magAtk = phyDef = magDef = 0;
    }
}

[Serializable]
public class DataTraining
{
    public Dictionary<TypeEntrenar, int> urgrade;
    public DataTrainingCooldown[] trainingCooldown;

    /// <summary>
    /// Starts each of the six training types at 0, with no cooldowns.
    /// </summary>
    public DataTraining()
    {
        urgrade = new Dictionary<TypeEntrenar, int>();
        urgrade.Add(TypeEntrenar.vida, 0);
        urgrade.Add(TypeEntrenar.energia, 0);
        urgrade.Add(TypeEntrenar.a_fisico, 0);
        urgrade.Add(TypeEntrenar.d_fisica, 0);
        urgrade.Add(TypeEntrenar.a_magico, 0);
        urgrade.Add(TypeEntrenar.d_magica, 0);

        ClearTraining();
    }

    public void ClearTraining()
    {
        trainingCooldown = new DataTrainingCooldown[0];
    }

    /// <summary>
    /// Only the first cooldown counts as the active one; a null or empty array gives null.
    /// </summary>
    public DataTrainingCooldown getTrainingCooldown()
    {
        if (trainingCooldown == null || trainingCooldown.Length == 0)
            return null;
        

        return trainingCooldown[0];
    }

    /// <summary>
    /// The indexer needs an existing key. The constructor adds all six types, so each one starts at
    /// 0 and rises by 1 per call.
    /// </summary>
    public void UrgradeTraining(TypeEntrenar type)
    {
        urgrade[type] += 1;
    }
}

[Serializable]
public class DataTrainingCooldown
{
    public double length_second;
    public DateTime oldDate;
    public TypeEntrenar typeEntrenar;
    public bool completado;
    
    /// <summary>
    /// The start time is DateTime.Now, so the cooldown runs from construction.
    /// </summary>
    public DataTrainingCooldown(TypeEntrenar typeEntrenar, double length_second)
    {
        
        this.typeEntrenar = typeEntrenar;
        this.length_second = length_second;
        this.oldDate = DateTime.Now;
        this.completado = false;
    }

    /// <summary>
    /// completado only becomes true here, once the remaining time goes negative, and this class
    /// never resets it.
    /// </summary>
    public void UpdateManul()
    {
        if (!completado && CoolDown() < 0)
        {
            completado = true;
        }


    }

    /// <summary>
    /// Gives the seconds remaining. With length_second 60 and 45 seconds elapsed, this returns 15;
    /// past the end it turns negative.
    /// </summary>
    public double CoolDown()
    {
        var difTime = DateTime.Now - oldDate;
        return length_second - difTime.TotalSeconds;
    }
}

[Serializable]
public class DataAdventure
{
    public List<DataUserWorld> worlds;

    public DataAdventure()
    {
        AddNewWorld(0);
    }

    /// <summary>
    /// Adds a world with an empty victory list, creating the list first when it is null, so the
    /// constructor always leaves world 0 in place. Duplicate indexes are not checked, and GetWorld
    /// returns the first match.
    /// </summary>
    public void AddNewWorld(int indexWord)
    {
        var dataworld = new DataUserWorld()
        {
             indexWord = indexWord,
             levelsVictory = new List<DataUserLevel>()
        };

        if(worlds != null)
            worlds.Add(dataworld);
        else
            worlds = new List<DataUserWorld>()
            {
                dataworld
            };
    }

    /// <summary>
    /// Returns null when no world has that index.
    /// </summary>
    public DataUserWorld GetWorld(int indexWorld)
    {
        return worlds.FirstOrDefault(world => world.indexWord == indexWorld);
    }
}


[Serializable]
public class DataUserWorld
{
    public int indexWord;
    public List<DataUserLevel> levelsVictory;

    /// <summary>
    /// Returns null when that map has no recorded level.
    /// </summary>
    public DataUserLevel GetLevel(int indexMap)
    {
        return levelsVictory.FirstOrDefault(level => level.indexMap == indexMap);
    }

}



[Serializable]
public class DataUserLevel
{

    public int indexMap;
    public SimpleDate highestDate;
    public SimpleDate lastDate;
    public int stars;
}

[Serializable]
public class DataTienda
{
    private List<DataOfertaItem> ofertas;
    public DateTime oldDate;
    public double length_second;
    public bool completado;

    public DataTienda()
    {
        ofertas = new List<DataOfertaItem>();
    }

    /// <summary>
    /// Replaces the offer list and starts a 900-second (15-minute) window from now; completado
    /// keeps its previous value.
    /// </summary>
    public void SetOferta(List<DataOfertaItem> newOfertas)
    {
        this.ofertas = newOfertas;
        this.oldDate = DateTime.Now;
        this.length_second = 900;
    }

    /// <summary>
    /// Same rule as DataTrainingCooldown: completado is set once CoolDown is negative.
    /// </summary>
    public void UpdateManul()
    {
        if(!completado && CoolDown() < 0)
        {
            this.completado = true;
        }
    }

    public List<DataOfertaItem> GetOferta()
    {
        return ofertas;
    }

    public double CoolDown()
    {
        var difTime = DateTime.Now - oldDate;
        return length_second - difTime.TotalSeconds;
    }

    /// <summary>
    /// Removes the first offer equal to the given one, matched by reference because DataOfertaItem
    /// does not override Equals.
    /// </summary>
    public void RemoveOferta(DataOfertaItem oferta)
    {
        ofertas.Remove(oferta);
    }
}

[Serializable]
public class DataRecursos
{
    /// <summary>
    /// Static, so it is shared by all instances; SubtractComida compares food against it.
    /// </summary>
    public static int maxComida = 25;

    [SerializeField]
    private ObscuredInt comida;

    public ObscuredInt gloria;
    public ObscuredInt diamantes;
    public ObscuredInt monedas;
    /// <summary>
    /// UpdateData moves this forward to the current time whenever it lies in the past, and never
    /// moves it back.
    /// </summary>
    public DateTime dateComidaPlus;

    public DataRecursos()
    {
        UpdateData();
    }


    public int Comida
    {
        get
        {
          return comida;
        }
    }


    /// <summary>
    /// Adds the amount with no cap at maxComida, then refreshes dateComidaPlus.
    /// </summary>
    public void PlusComida(uint plus)
    {
        comida += (int)plus;
        UpdateData();
    }

    public bool HasComida(int mount)
    {
        return (comida >= mount);
    }


    /// <summary>
    /// Subtracts and floors the result at 0, so subtracting 5 from 3 food leaves 0. When food is
    /// above maxComida, dateComidaPlus is refreshed first.
    /// </summary>
    public void SubtractComida(uint c)
    {
        if(comida > maxComida)
            UpdateData();


        comida -= (int)c;

        if (comida < 0)
            comida = 0;
    }

    public void UpdateData()
    {
        if(dateComidaPlus < DateTime.Now)
            dateComidaPlus = DateTime.Now;
    }

}

[Serializable]
public class DataOfertaItem
{
    public TypeItem type;
    public int index_item;

}

[Serializable]
public class DataOfertaWeapon : DataOfertaItem
{
    public int index_hero;
}

[Serializable]
public struct SimpleDate
{
    public int minute;
    public int second;

    public int TotalSeconds()
    {
        return (minute * 60) + second;
    }

    /// <summary>
    /// Orders by minute, then by second, so 2:10 is greater than 1:59; equal values are neither
    /// greater nor less.
    /// </summary>
    public static bool operator >(SimpleDate a, SimpleDate b)
    {
        if (a.minute > b.minute)
            return true;
        if (a.minute == b.minute)
            if (a.second > b.second)
                return true;

        return false;
    }

    public static bool operator <(SimpleDate a, SimpleDate b)
    {
        if (a.minute < b.minute)
            return true;
        if (a.minute == b.minute)
            if (a.second < b.second)
                return true;

        return false;
    }

    /// <summary>
    /// Neither field is zero-padded, so 3 minutes 5 seconds prints as 3:5.
    /// </summary>
    public override string ToString()
    {
        return minute + ":" + second;
    }


}
