/*
 * Holds the game's persistent state and writes it to a binary file in
 * Application.persistentDataPath. Start loads the file and applies first-run defaults. It then
 * pads the per-butterfly count and stat lists to three entries from built-in tables, sums the
 * counts into countButt, and hands the lists and audio flags to other scene scripts through their
 * static fields. Other scripts talk to it through static fields: setting save asks Update to write
 * the file, and setting cekButt to 1 or 2 asks it to add a caught butterfly or remove the selected
 * one. Load acts only when the instance load flag is set, and reads through InfoBinder, which
 * limits which types the file may produce.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
public class dataManager : MonoBehaviour
{
    public bool firstStart = true;
    public bool load;
    #region Manage Variable
    //Manage Butterfly
    public List<int> butterflyList, speedList, handlingList, turboList;
    /// <summary>
    /// Number of butterfly slots. The lists are padded to this length, and the arrays below hold
    /// one default per slot, so a new slot needs an entry in each array.
    /// </summary>
    int jmlButt = 3;
    int[] speed = { 10, 12, 15 };
    int[] handling = { 4, 6, 8 };
    int[] turbo = { 10, 6, 10 };
    public static bool accelerometer, sound, music;
    //Manage Save and load
    public int countList, countspeedList, counthandlingList, countturboList;
    /// <summary>
    /// cekButt is a request code: 1 adds one to slot collisionButterfly, and 2 removes one from
    /// slot butterflySelect. CekButterfly handles it on the next frame and resets it to 0.
    /// </summary>
    public static int countButt, collisionButterfly, butterflySelect, peluru, cekButt;
    public static float highScore;
    public static bool save = false;
    #endregion
    void Start()
    {
        //Manage Save and Load
        load = true;
        // Load sets countList and the other counts from the file. When there is no file, they keep
        // their inspector values, and the padding below fills the lists from those counts.
        Load();
        //Manage First Start
        if (firstStart)
        {
            FirstStart();
        }

        // Pads each list from its saved length up to jmlButt. If a save holds two speed entries,
        // speed[2], which is 15, is appended; the saved values of existing entries are kept.
        if (countList < jmlButt)
        {
            for (int i = countList; i < jmlButt; i++)
            {
                butterflyList.Add(0);
            }
        }
        if (countspeedList < jmlButt)
        {
            for (int i = countspeedList; i < jmlButt; i++)
            {
                speedList.Add(speed[i]);
                print(speedList[i]);
            }
        }
        if (counthandlingList < jmlButt)
        {
            for (int i = counthandlingList; i < jmlButt; i++)
            {
                handlingList.Add(handling[i]);
                print(handlingList[i]);
            }
        }
        if (countturboList < jmlButt)
        {
            for (int i = countturboList; i < jmlButt; i++)
            {
                turboList.Add(turbo[i]);
                print(turboList[i]);
            }
        }
        // Total butterflies owned; buttonAct disables play when this is below 1.
        countButt = butterflyList[0] + butterflyList[1] + butterflyList[2];
        // Send Data to Another Scene
        characterSelector.butterflyList2 = butterflyList;
        characterSelector.selectButterfly = butterflySelect;
        characterSelector.speedList2 = speedList;
        characterSelector.handlingList2 = handlingList;
        characterSelector.turboList2 = turboList;
        characterSelector.Music = music;
        characterSelector.Sound = sound;
        playerMotor.speedList = speedList;
        playerMotor.handlingList = handlingList;
        playerMotor.turboList = turboList;
        planeMotor.speedList = speedList;
        buttonAct.music = music;
        buttonAct.sound = sound;
        webCamScript.Music = music;
        webCamScript.Sound = sound;
        cameraMotor.music = music;
        cameraMotor.sound = sound;
    }
    void Update()
    {
        CekButterfly();
        // Runs after CekButterfly so that a file just written there is re-read in the same frame;
        // otherwise it returns at once because load is false.
        Load();
        if (save)
        {
            Save();
        }
    }
    void CekButterfly()
    {
        // For code 1 the caught slot gains one, and for code 2 the selected slot loses one. Both
        // then reselect if the current slot became empty, and save straight away rather than
        // waiting for the check in Update.
        if (cekButt == 1)
        {
            save = true;
            butterflyList[collisionButterfly] += 1;
            CekSelect();
            Save();
            load = true;
            cekButt = 0;
        }
        else if (cekButt == 2)
        {
            save = true;
            butterflyList[butterflySelect] -= 1;
            CekSelect();
            Save();
            load = true;
            cekButt = 0;
        }

    }
    void FirstStart()
    {
        firstStart = false;
        peluru += 40;
        save = true;
        music = true;
        sound = true;
    }
    void CekSelect()
    {
        // When the selected slot is empty, scans from it to slot 2 and keeps the last non-empty
        // slot found. If slot 2 is reached with none found, the index falls back to 0 and the scan
        // continues from slot 1. For counts {2,0,0} with slot 1 selected, slots 1 and 2 are empty,
        // so the selection becomes 0 and stays there.
        if (butterflyList[butterflySelect] <= 0)
        {
            bool cekbtflSelc = false;
            for (int i = butterflySelect; i <= 2; i++)
            {
                if (butterflyList[i] > 0)
                {
                    butterflySelect = i;
                    cekbtflSelc = true;
                }
                if (i == 2 && cekbtflSelc == false)
                {
                    i = 0;
                    butterflySelect = i;
                    cekbtflSelc = true;
                }
            }
        }
    }

    //Manage Save and Load
    public void Save()
    {
        // The flag is cleared before writing, so several requests in one frame cause a single
        // write. File.Create replaces any previous file, so each save overwrites the whole state.
        if (save)
        {
            save = false;
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath
               + "/dataManage3.dat");
            Info data = new Info();
            data.butterflyList2 = butterflyList;
            data.speedList2 = speedList;
            data.handlingList2 = handlingList;
            data.turboList2 = turboList;
            data.butterflySelects = butterflySelect;
            data.highScores = highScore;
            data.pelurus = peluru;
            data.accelerometers = accelerometer;
            data.musics = music;
            data.sounds = sound;
            data.firstStarts = firstStart;
            bf.Serialize(file, data);
            file.Close();
        }
    }
    public void Load()
    {
        // The flag is cleared first, so each request reads the file at most once.
        if (load)
        {
            load = false;
            if (File.Exists(Application.persistentDataPath
                      + "/dataManage3.dat"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                // With InfoBinder, any type other than those in the save data makes
                // deserialisation throw SerializationException, which the catch below handles like
                // a damaged file.
                bf.Binder = new InfoBinder();
                FileStream file = File.Open(Application.persistentDataPath
                          + "/dataManage3.dat", FileMode.Open);
                Info data;
                try
                {
                    data = (Info)bf.Deserialize(file);
                }
                catch (SerializationException)
                {
                    // A corrupt or truncated save is read as no save, so the game starts fresh.
                    file.Close();
                    return;
                }
                file.Close();
                butterflyList = data.butterflyList2;
                speedList = data.speedList2;
                handlingList = data.handlingList2;
                turboList = data.turboList2;
                // These lengths tell Start how many entries to append from the default tables.
                countList = data.butterflyList2.Count;
                countspeedList = data.speedList2.Count;
                counthandlingList = data.handlingList2.Count;
                countturboList = data.turboList2.Count;
                butterflySelect = data.butterflySelects;
                highScore = data.highScores;
                peluru = data.pelurus;
                accelerometer = data.accelerometers;
                music = data.musics;
                sound = data.sounds;
                firstStart = data.firstStarts;
            }
        }
    }

}
// Only the types that make up the save data may be read back from the file
sealed class InfoBinder : SerializationBinder
{
    /// <summary>
    /// Resolves the type from its assembly-qualified name and returns it only for Info,
    /// List&lt;int&gt; or int[]. int[] is needed because List&lt;int&gt; serialises its items as an
    /// int array. Any other type throws, and Load catches the exception.
    /// </summary>
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == typeof(Info) || type == typeof(List<int>) || type == typeof(int[]))
        {
            return type;
        }
        throw new SerializationException("Unexpected type in save data: " + typeName);
    }
}
/// <summary>
/// BinaryFormatter matches fields by name, so renaming or removing these fields or this class makes
/// existing save files unreadable.
/// </summary>
[Serializable]
class Info
{
    public List<int> butterflyList2;
    public List<int> speedList2;
    public List<int> handlingList2;
    public List<int> turboList2;
    public int butterflySelects, pelurus;
    public float highScores;
    public float volMusics, volSounds;
    public bool accelerometers;
    public bool firstStarts;
    public bool musics, sounds;
}
