#!/usr/bin/env bash
# make test: serves the page as make run does, on free loopback ports, and posts to it as a browser does.
cd "$(dirname "$0")/.."
free() { local p=$1; while (exec 3<>/dev/tcp/127.0.0.1/$p) 2>/dev/null; do p=$((p+1)); done; echo $p; }
PORT=$(free 18080); FCGI=$(free $((PORT+1)))
setsid make -s run PORT=$PORT FCGI=$FCGI >/tmp/webform1-test.log 2>&1 & server=$!
trap 'kill -- -$server; rm -f src/upFile/*upload-test.*' EXIT
url=http://127.0.0.1:$PORT
for i in $(seq 120); do curl -sf -o /dev/null $url/WebForm1.aspx && break; sleep 1; done
pass=0 fail=0
ok() { if [ $? = 0 ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
field() { sed -n "s/.*id=\"$1\" value=\"\([^\"]*\)\".*/\1/p" <<<"$page"; }
post() {
  page=$(curl -s $url/WebForm1.aspx)
  curl -s $url/WebForm1.aspx --form-string "__VIEWSTATE=$(field __VIEWSTATE)" \
    --form-string "__EVENTVALIDATION=$(field __EVENTVALIDATION)" -F "upImage=$1" --form-string btnUp=上传
}
size() { od -An -tu1 -j16 -N8 "$1" | tr -s ' \n' ' '; }  # a PNG's width and height, big-endian

page=$(curl -s $url/WebForm1.aspx)
tr -d '\n' <<<"$page" | grep -q '<form[^>]*multipart/form-data.*type="file".*name="btnUp".*</form>'; ok "page opens with its form"

out=$(post @tests/upload-test.jpg)
grep -q '上传成功!' <<<"$out" && grep -q 'src="upFile/upload-test.jpg"' <<<"$out" &&
  grep -q 'src="upFile/smallupload-test.jpg"' <<<"$out" && cmp -s tests/upload-test.jpg src/upFile/upload-test.jpg &&
  [ "$(size src/upFile/smallupload-test.jpg)" = " 0 0 0 100 0 0 0 100 " ] &&
  curl -sf -o /dev/null $url/upFile/upload-test.jpg && curl -sf -o /dev/null $url/upFile/smallupload-test.jpg
ok "jpg saved, with its 100x100 thumbnail"

out=$(post '@tests/upload-test.jpg;filename=upload-test.JPEG')
grep -q '上传成功!' <<<"$out" && cmp -s tests/upload-test.jpg src/upFile/upload-test.JPEG; ok "JPEG taken as jpg"

out=$(post '@tests/run.sh;filename=badupload-test.jpg')
grep -q '上传失败!' <<<"$out" && ! grep -q '上传成功' <<<"$out"; ok "unreadable picture reported as failed"

out=$(post @tests/upload-test.png)
grep -q "alert('对不起！请您选择jpg或者gif格式的图片！')" <<<"$out" && ! ls src/upFile/*upload-test.png 2>/dev/null
ok "png refused"

before=$(ls src/upFile); out=$(post '@/dev/null;filename=""')
grep -q 'id="Form1"' <<<"$out" && ! grep -qE '上传成功|alert' <<<"$out" && [ "$(ls src/upFile)" = "$before" ]; ok "empty file field does nothing"

echo "$pass passed, $fail failed"
[ $fail = 0 ]
