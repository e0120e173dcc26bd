/*
 * Singleton that loads every ".unity" file under the bundle path as an asset bundle, one at a
 * time, in a coroutine started from Awake, and keeps each bundle under its file name. Update
 * raises the finished flag once the bundle count is reached, and CacheProgress reports the
 * fraction done. Load maps a resource path to a bundle by its first path segment and falls back to
 * Resources.Load. GetXmlDocument prefers an XML file in the documents folder over a bundled or
 * built-in one.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;


public class CResourceManager : MonoBehaviour
{
    private Dictionary<string, UnityEngine.Object> dicResource = new Dictionary<string, UnityEngine.Object>();
    private string strBundlePath;
    private int bundleCount;
    private bool bLoadAssetBundle;
    private WWW wwwCacher;
    private int currentCacheFileCount;

    /// <summary>
    /// When no instance exists, a new GameObject gets this component. Its Awake runs during
    /// AddComponent, sees no instance yet, claims the slot and starts loading.
    /// </summary>
    private static CResourceManager instance = null;
    public  static CResourceManager Instance
    {
        get
        {
            if(instance == null)
            {
                Debug.Log("instantiate");
				GameObject obj = new GameObject();
                instance = obj.AddComponent<CResourceManager>();
                obj.name = "CResourceManager";
            }
            return instance;
        }
    }
    
    public float CacheProgress
    {
        get
        {
            if (null == wwwCacher)
            {
                return 1f;
            }
            else
            {
                // Finished bundles plus the share of the one in flight. With 4 bundles, 1 done and
                // the current one at 0.5, this gives 0.25 + 0.125 = 0.375. It returns 1 whenever
                // no download is held.
                return currentCacheFileCount / (float)bundleCount + wwwCacher.progress / bundleCount;
            }
        }
    }
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    void Awake()
    {
        // A second copy destroys itself, so only the first instance loads bundles.
        if(instance)
        {
            DestroyObject(this.gameObject);
            return;
        }
        instance = this;
        strBundlePath = CUtil.GetBundlePath();
        StartCoroutine(LoadAssetBundles());

    }

    // Update is called once per frame
    void Update()
    {
        // The coroutine sets bundleCount before its first yield, so this comparison uses the real
        // count. With zero files it finishes on the first frame.
        if (!bLoadAssetBundle)
        {
            if (dicResource.Count == bundleCount)
            {
                bLoadAssetBundle = true;
                CUtil.Log("bundle load finish : " + dicResource.Count + "/" + bundleCount);
            }
        }
    }
	
	public bool IsDoneAssetBundleLoading()
	{
		// 무조건 true 리턴하는 것 방지.
		if( bLoadAssetBundle == false )
		{	// 로딩이 끝나지 않았는 경우
			return false;
		}
		else
		{	// 로딩이 끝난 경우
			// Completion requires both the latch and a matching count.
			if(dicResource.Count == bundleCount)
			{	// 번들 개수가 맞는지 확인
				return true;
			}
		}

		return false;
	}

    public IEnumerator LoadAssetBundles()
    {
		if (Application.isEditor)
		{
			// In the editor the cache is wiped first, so bundles are read again rather than served
			// from cache.
			Caching.CleanCache();
		}


        System.IO.FileInfo[] files = new System.IO.FileInfo[0];
		// A missing or unreadable directory leaves the file list empty, so zero bundles are
		// expected.
		try
		{
	        DirectoryInfo di = new DirectoryInfo(strBundlePath);
	        if (di.Exists)
	        {
	            files = di.GetFiles("*.unity", SearchOption.AllDirectories);
	        }
		}catch(Exception e){
			CUtil.LogError("LoadAssetBundles e:"+e);
		}
        bundleCount = files.Length;
        CUtil.Log("LoadAssetBundles (" + bundleCount + "EA)");
        currentCacheFileCount = 0;

        while(currentCacheFileCount < files.Length)
        {
            // The cache version comes from PlayerPrefs under the file name and is 0 when unset.
            int nVersion = PlayerPrefs.GetInt(files[currentCacheFileCount].Name);
            wwwCacher = WWW.LoadFromCacheOrDownload("file://" + files[currentCacheFileCount].FullName, nVersion);

            // Waits until this bundle is ready before starting the next one.
            yield return wwwCacher;

            // Keys are bare file names without directories, which is what Load builds its bundle
            // names from.
            dicResource.Add(files[currentCacheFileCount].Name, wwwCacher.assetBundle);
            currentCacheFileCount++;
        }
        wwwCacher = null;
    }
    /// <summary>
    /// 게임 리소스를 가져온다.
    /// 수동으로 번들에 리소스들을 등록시킨
    /// 오브젝트를 찾아올 때 사용됩니다.
    /// </summary>
    public UnityEngine.Object Load(string strPathFile, string extension)
    {
        if(string.Compare(extension.ToLower(), "mp3") == 0)
        {
            // For "Sound/bgm/title" this drops the text up to the first slash, giving
            // "bgm/title.mp3.unity".
            string mp3BundleName = strPathFile.Substring(strPathFile.IndexOf("/") + 1) + ".mp3.unity";

            if(dicResource.ContainsKey(mp3BundleName))
            {
                AssetBundle assetBundle = dicResource[mp3BundleName] as AssetBundle; 
                string fileName = strPathFile + "." + extension;
                return assetBundle.Load(fileName);
            }
            else
            {
                return Resources.Load(strPathFile);
            }
        
        }
        
        
        // The path must contain a slash, or Substring receives -1 and throws.
        // "Xml/common/productList" maps to bundle "Xml.unity" and asset
        // "Xml/common/productList.xml".
        string bundleName = strPathFile.Substring(0, strPathFile.IndexOf("/")) + ".unity";

        if(dicResource.ContainsKey(bundleName))
        {
            AssetBundle assetBundle = dicResource[bundleName] as AssetBundle;
            string fileName = strPathFile + "." + extension;

            return assetBundle.Load(fileName);
		}
		else 
		{
            // The fallback uses the path without its extension, as Resources.Load expects.
            return Resources.Load(strPathFile);
        }
        
    }

    /// <summary>
    /// 다운로드폴더 안에있는 파일인지부터 체크한다
    /// </summary>
    public MiniXml GetXmlDocument(string xmlPath, string fileName)
    {

        // Only fileName decides the documents-folder path; xmlPath is used just for the fallback.
        string strDownloadFolder = CUtil.GetDocumentPath() + fileName + ".xml";
        string strStream = string.Empty;

        CUtil.Log("!!!! --- GetXmlString : " + fileName);

        if (File.Exists(strDownloadFolder))
        {
            try
            {
                FileStream fileStream = new FileStream(strDownloadFolder, FileMode.Open, FileAccess.Read);

                TextReader reader = new StreamReader(fileStream);
                strStream = reader.ReadToEnd();

                reader.Close();
                fileStream.Close();
                CUtil.Log("!!!! --- Find in Document ");

            }
            catch (Exception e)
            {
                // A read error is only logged, and the text stays as it was before the read.
                CUtil.Log(e.ToString());
            }
        }
        //없으면 그냥~
        else
        {
            // A missing resource leaves the text unchanged, and the result is still parsed.
            TextAsset rsc = Load(xmlPath + fileName, "xml") as TextAsset;
            if (rsc != null)
            {
                strStream = rsc.text;
                CUtil.Log("!!!! --- Find in Resource ");
            }
        }

        MiniXml iX = new MiniXml();
        iX.LoadXml(strStream);
        return iX;
    }


}
