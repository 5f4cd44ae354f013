site/bin/App_global.asax.dll: src/*.cs stubs/*.cs
	mcs -t:library -r:System.Web -r:System.Configuration -r:System.Xml.Linq -out:$@ $^
