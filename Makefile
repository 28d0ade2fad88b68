PORT ?= 8080
FCGI ?= 9000
TMP = /tmp/webform1-$(PORT)

src/bin/WebApplication1.dll: src/WebForm1.aspx.cs
	mkdir -p src/bin
	mcs -target:library -r:System.Web -r:System.Drawing -out:$@ $<

run: src/bin/WebApplication1.dll
	mkdir -p $(TMP)
	sed 's|@TMP@|$(TMP)|; s|@PORT@|$(PORT)|; s|@SRC@|$(CURDIR)/src|; s|@FCGI@|$(FCGI)|' nginx.conf > $(TMP)/nginx.conf
	fastcgi-mono-server4 /applications=/:$(CURDIR)/src /socket=tcp:127.0.0.1:$(FCGI) & \
	trap "kill $$!" EXIT; nginx -e $(TMP)/error.log -c $(TMP)/nginx.conf

test: src/bin/WebApplication1.dll
	bash tests/run.sh

.PHONY: run test
